/*
 * Sets OverFlow when a collider tagged LiquidSurface enters this trigger and clears it when one
 * leaves.
 */
using UnityEngine;

public class Lid : MonoBehaviour
{
    public bool OverFlow ;
    private void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("LiquidSurface"))
        {
            OverFlow = true;
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if(collider.CompareTag("LiquidSurface"))
        {
            OverFlow = false;
        }
    }
}
