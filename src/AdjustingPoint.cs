/*
 * Snaps a marked object into this point's pose. When a collider tagged Pickable with an AdjustMe
 * parent enters the trigger, its Rigidbody is removed, and if it is listed in adjustingObjects
 * while the child renderer is still shown, the renderer is hidden. After delay seconds, two
 * coroutines move and turn the object onto this transform, OnAdjustment fires and adjusted is set.
 * The hidden renderer marks the point as used, so later entries no longer start a snap while it
 * stays off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AdjustingPoint : MonoBehaviour
{
    public AdjustMe[] adjustingObjects;
    /// <summary>
    /// Both moves scale with duration: position advances 1/duration units per second (10 per second
    /// at 0.1), while the rotation's slerp factor reaches 1 after duration seconds.
    /// </summary>
    public float speed = 0.1f,  duration = 0.1f;

    /// <summary>
    /// Seconds between the accepted trigger entry and the start of the snap.
    /// </summary>
    public float delay;

    [Header("Internal Use")]
    public MeshRenderer renderer;
    public AdjustMe curObj;
    public UnityEvent OnAdjustment;
    public bool adjusted;

    void Start()
    {
        renderer = GetComponentInChildren<MeshRenderer>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Pickable") && collider.GetComponentInParent<AdjustMe>())
        {
            // curObj and the Rigidbody removal apply to any marked object, before the list check
            // decides whether to snap.
            curObj = collider.GetComponentInParent<AdjustMe>();
            Destroy(curObj.GetComponent<Rigidbody>());
            for (int i = 0; i < adjustingObjects.Length; i++)
            {
                // The visible renderer means the point is still free; hiding it before Invoke
                // keeps a second entry from scheduling another snap.
                if(curObj == adjustingObjects[i] && renderer.enabled)
                {
                    renderer.enabled = false;
                    // Invoke finds the method by its name string, so renaming SetPositionNRotation
                    // stops the snap without a compile error.
                    Invoke("SetPositionNRotation", delay);
                    break;
                }
            }
        }
    }


    void SetPositionNRotation()
    {
        // Both coroutines run side by side on the same transform, one for position and one for
        // rotation.
        StartCoroutine(MoveToInHandPosition(curObj.transform));
        StartCoroutine(MoveToInHandRotation(curObj.transform));

        if (OnAdjustment != null) OnAdjustment.Invoke();

        adjusted = true;
    }


    /// <summary>
    /// Each frame steps from the saved start position by at most dis/duration units. For example,
    /// 0.5 units away with duration 0.1 arrives after 0.05 s. MoveTowards then returns the target
    /// exactly, so the distance becomes 0 and the loop ends.
    /// </summary>
    IEnumerator MoveToInHandPosition(Transform AdjustingObj)
    {
        float dis = 0;
        Vector3 curPos = AdjustingObj.position;
        while (Vector3.Distance(transform.position, AdjustingObj.position) != 0)
        {
            AdjustingObj.position = Vector3.MoveTowards(curPos, transform.position, dis / duration);
            dis += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator MoveToInHandRotation(Transform AdjustingObj)
    {
        float elapsed = 0f;
        // Stops once the two rotations are within 0.01 degrees.
        while (Quaternion.Angle(transform.rotation, AdjustingObj.rotation) > 0.01f)
        {
            // t reaches 1 after duration seconds, where the slerp lands exactly.
            AdjustingObj.rotation = Quaternion.Slerp(AdjustingObj.rotation, transform.rotation , elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
    }
}
