/*
 * While a collider stays in this trigger during FREE_DRAG, moves the linked hair segment toward
 * its position shifted by the touch delta in x and y, keeping z.
 */
using UnityEngine;

public class HairCollider : MonoBehaviour
{

    public int colliderIndex;
    public Hair parentHairObject;
    public HairSegment hairSegmentObject;
    //Controls Slerp Movement
    public float dragSpeed = 0.001f;

    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerStay(Collider col)
    {

        if (HairDemo.currentHairOperation != HairDemo.HairOperationEnumerator.FREE_DRAG)
            return;

        Vector3 targetPos = new Vector3(hairSegmentObject.transform.position.x + HairDemo.touchdifference.x, hairSegmentObject.transform.position.y + HairDemo.touchdifference.y, hairSegmentObject.transform.position.z);
        // With a t of 0.001, each physics step covers a thousandth of the gap.
        hairSegmentObject.transform.position = Vector3.Lerp(hairSegmentObject.transform.position, targetPos, dragSpeed);

    }

}
