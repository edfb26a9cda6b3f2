/*
 * Releases a powder pile when poured: the pile is shown, then on a later frame it is handed to
 * physics, enabled as an Ingredient, unparented from the carrier and moved to layer Camera1, with
 * the dummy surface hidden if one is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PowderCarrier : Carrier
{
    public Transform pile;
    public GameObject DummySurface;
    public float delay = 0;
    public UnityEngine.Events.UnityEvent OnPour;

    // Start is called before the first frame update
    void Start()
    {

    }

    public override void Pour(bool status)
    {
        if (status)
        {
            pile.gameObject.SetActive(true);
            StartCoroutine(PowderSurfaceOff());
        }
        else
        {
            // Stopping before the deferred step runs leaves the pile parented and kinematic;
            // OnPour fires for both start and stop.
            StopAllCoroutines();
        }
        if (OnPour != null)
        {
            OnPour.Invoke();
        }
    }

    IEnumerator PowderSurfaceOff()
    {
        yield return new WaitForSeconds(0);
        pile.GetComponent<Rigidbody>().isKinematic = false;
        pile.GetComponent<Ingredient>().enabled = true;
        pile.parent = null;
        if (DummySurface!=null)
        {
           DummySurface.SetActive(false);

        }
        GeneralMethods.ChangeLayer(pile.gameObject, "Camera1", true); 
    }
}
