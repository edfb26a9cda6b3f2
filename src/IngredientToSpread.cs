/*
 * Drops copies of obj at this position every delay seconds while spreading is true. Spread(false)
 * ends the loop the next time it wakes.
 */
using System.Collections;
using UnityEngine;

public class IngredientToSpread : MonoBehaviour
{
    public GameObject obj;
    public float delay;
    public bool spreading, spreadedOnce;
    void Start()
    {

    }

    public void Spread(bool status)
    {
        spreading = status;
        if (spreading)
        {
            StartCoroutine(SpreadingProcess());
        }
    }
    IEnumerator SpreadingProcess()
    {
        while (spreading)
        {
            
            Drop();
            spreadedOnce = true;
            yield return new WaitForSeconds(delay);
        }
    }

    public void Drop()
    {
        GameObject effect = Instantiate(obj, transform.position, Quaternion.identity);
        // After 2 seconds, the copy loses its Rigidbody.
        Destroy(effect.GetComponent<Rigidbody>(),2);
    }
}
