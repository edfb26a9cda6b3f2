/*
 * Drives a chef's pour with whichever hand holds a Carrier. A coroutine moves that hand's IK
 * target to the crosshair hit, ramps the hand's IK in, tilts the target with its TweenRotation,
 * then tells the Carrier to pour. EndPouring stops that coroutine and tells the Carrier to stop.
 * It ramps the IK back out and, a second later, releases the stick target, rewinds the tween and
 * clears the hand's busy flag. Those busy flags make a new pour on a hand wait until the previous
 * end has run.
 */
using System.Collections;
using UnityEngine;
using ConsoliDLL;
using UnityEngine.UI;

public class Pouring : Chef
{
    public Transform leftIKTarget;
    public Transform rightIKTarget;
    public CrossHair leftAim;
    public CrossHair rightAim;
    /// <summary>
    /// Handle of the most recent pour coroutine, whichever hand started it; EndPouring stops it.
    /// </summary>
    private Coroutine PouringProcess;
    private Carrier leftCarrier;
    private Carrier rightCarrier;
    /// <summary>
    /// Set when a hand's pour starts and cleared only at the end of EndingPouring; a new pour on
    /// that hand waits while it is true.
    /// </summary>
    public bool RightHandStillPouring;
    public bool LeftHandStillPouring;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Pour()
    {
        // The right hand wins when both hands hold a Carrier; with neither, nothing starts.
        if(myController.curPicked && myController.curPicked.GetComponent<Carrier>())
        {
            PouringProcess = StartCoroutine(RightHandPouring());
        }
        else if (myController.leftCurPicked && myController.leftCurPicked.GetComponent<Carrier>())
        {
            PouringProcess = StartCoroutine(LeftHandPouring());
        }
    }

    IEnumerator RightHandPouring()
    {
        yield return new WaitWhile(() => RightHandStillPouring);
        RightHandStillPouring = true;
        RaycastHit testHit = rightAim.getHit();
        rightCarrier = myController.curPicked.GetComponent<Carrier>();
        rightIKTarget = rightCarrier.RightIkTarget;
        // The target sits above the hit point by IKElevation and ahead by zOffset along this
        // chef's axes: hit (0, 1, 2), elevation 0.3, offset 0.1 and an unrotated chef give (0,
        // 1.3, 2.1).
        rightIKTarget.position = testHit.point + transform.up * rightCarrier.IKElevation + transform.forward * rightCarrier.zOffset;
        myController.rightStickTarget = rightIKTarget;
        RightHandPositionIK(1, 3);
        RightHandRotationIK(1, 3);
        yield return new WaitForSeconds(0.5f);
        rightIKTarget.GetComponent<TweenRotation>().PlayForward();
        // The Carrier pours only once the tilt tween has had its full duration.
        yield return new WaitForSeconds(rightIKTarget.GetComponent<TweenRotation>().duration);
        rightCarrier.Pour(true);
    }

    IEnumerator LeftHandPouring()
    {
        yield return new WaitWhile(() => LeftHandStillPouring);
        LeftHandStillPouring = true;
        RaycastHit testHit = leftAim.getHit();
        leftCarrier = myController.leftCurPicked.GetComponent<Carrier>();
        leftIKTarget = leftCarrier.LeftIkTarget;
        leftIKTarget.position = testHit.point + transform.up * leftCarrier.IKElevation + transform.forward * leftCarrier.zOffset;
        myController.leftStickTarget = leftIKTarget;
        LeftHandPositionIK(1, 3);
        LeftHandRotationIK(1, 3);
        yield return new WaitForSeconds(0.5f);
        leftIKTarget.GetComponent<TweenRotation>().PlayForward();
        yield return new WaitForSeconds(leftIKTarget.GetComponent<TweenRotation>().duration);
        leftCarrier.Pour(true);
    }

    public void EndPouring()
    {
        StartCoroutine(EndingPouring());
    }

    IEnumerator EndingPouring()
    {
        StopCoroutine(PouringProcess);
        // Right is checked first, so if both flags are set only the right hand is released by this
        // call.
        if (RightHandStillPouring)
        {
            rightCarrier.Pour(false);
            RightHandPositionIK(0, 5);
            RightHandRotationIK(0, 5);
        }
        else if (LeftHandStillPouring)
        {
            leftCarrier.Pour(false);
            LeftHandPositionIK(0, 5);
            LeftHandRotationIK(0, 5);
        }
        yield return new WaitForSeconds(1f);
        if (RightHandStillPouring)
        {
            myController.rightStickTarget = null;
            rightIKTarget.GetComponent<TweenRotation>().ResetToBeginning();
            RightHandStillPouring = false;

        }
        else if (LeftHandStillPouring)
        {
            myController.leftStickTarget = null;
            leftIKTarget.GetComponent<TweenRotation>().ResetToBeginning();
            LeftHandStillPouring = false;
        }
    }
}
