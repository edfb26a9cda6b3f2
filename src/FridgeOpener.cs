using System.Collections;
using UnityEngine;

/// <summary>
/// Opens or closes the door under the crosshair: the hand reaches the handle (its IK point, or the
/// closing point when open), the door's tweens play, and the hand lets go.
/// </summary>
public class FridgeOpener : Chef
{
    public void OpenOrClose(bool leftHand, RaycastHit hit)
    {
        OpenningObject door = hit.collider.GetComponentInParent<OpenningObject>();
        if (door != null)
        {
            StartCoroutine(OpeningOrClosing(leftHand, door));
        }
    }

    IEnumerator OpeningOrClosing(bool leftHand, OpenningObject door)
    {
        OpenningObjectInfo info = door.Info;
        Transform handle = info.FridgeOpened ? info.ClosingIkPos : info.IKPos;
        if (leftHand)
        {
            LeftHandPositionIK(handle, 1, 2);
            LeftHandRotationIK(1, 2);
        }
        else
        {
            RightHandPositionIK(handle, 1, 2);
            RightHandRotationIK(1, 2);
        }
        yield return new WaitForSeconds(1f);

        if (info.FridgeOpened)
        {
            door.TweenPlayReverse();
        }
        else
        {
            door.TweenPlayForward();
        }
        info.FridgeOpened = !info.FridgeOpened;
        if (info.ClosingTagObject != null)
        {
            info.ClosingTagObject.SetActive(info.FridgeOpened);
        }

        if (leftHand)
        {
            LeftHandPositionIK(0, 2);
            LeftHandRotationIK(0, 2);
        }
        else
        {
            RightHandPositionIK(0, 2);
            RightHandRotationIK(0, 2);
        }
        yield return new WaitForSeconds(1f);
        if (leftHand)
        {
            myController.leftStickTarget = null;
        }
        else
        {
            myController.rightStickTarget = null;
        }
    }
}
