/*
 * Switches one collider, on this object or its children, on or off when other code calls its two
 * public methods.
 */
using UnityEngine;

public class ActiveCollider : MonoBehaviour
{
    Collider boxCollider;
    private void Awake()
    {
        // Takes the first collider found; if none exists, both toggle methods fail with a null
        // reference.
        boxCollider = GetComponentInChildren<Collider>();
    }

    void Start()
    {

    }

    public void EnableCollider()
    {
        boxCollider.enabled = true;
    }

    public void DisableCollider()
    {
        boxCollider.enabled = false;
    }
}
