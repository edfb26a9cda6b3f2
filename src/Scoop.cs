/*
 * Fills a scoop with a ball when it enters a trigger tagged ScoobFillingEnable, taking that
 * trigger's material. MakeScoopFall drops a falling copy with the same material. Entering and
 * leaving the trigger switch the scoop between layers Camera1 and Camera2.
 */
using UnityEngine;

public class Scoop : MonoBehaviour
{
    public bool fill;
    public GameObject ScoobBall;
    public GameObject FallingScoop;

    public Vector3 rightHandOffset;
    public Vector3 leftHandOffset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("ScoobFillingEnable"))
        {
            GeneralMethods.ChangeLayer(this.gameObject, "Camera1", true);
            Fill(collider.GetComponent<MeshRenderer>().material);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("ScoobFillingEnable"))
        {
            GeneralMethods.ChangeLayer(this.gameObject, "Camera2", true);
        }
    }
    void Fill(Material mat)
    {
        fill = true;
        ScoobBall.GetComponent<MeshRenderer>().material = mat;
      ScoobBall.SetActive(true);
    }

    public void MakeScoopFall()
    {
        // fill guards the drop, so a second call without refilling spawns nothing.
        if (fill)
        {
            fill = false;
            ScoobBall.SetActive(false);
            var instFalling = Instantiate(FallingScoop, ScoobBall.transform.position, ScoobBall.transform.rotation);
            instFalling.GetComponent<MeshRenderer>().material = ScoobBall.GetComponent<MeshRenderer>().material;
        }
    }
}
