/*
 * Drives a chef's bottle-pouring motion for either hand, choosing the right hand first when it
 * holds a Sauce. StartPouring launches a coroutine that moves the hand's IK target to the
 * crosshair hit point, blends hand IK in, plays a tilt tween and then turns the sauce on.
 * EndPouring runs the matching ending coroutine, which turns the sauce off, blends IK out, and
 * after one second releases the target and resets the tilt. The per-hand flags link the two paths,
 * and both paths share the single PouringProcess handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BottleControl : Chef
{
    /// <summary>
    /// Set once a pouring coroutine passes its wait, and cleared only at the end of the matching
    /// ending coroutine; EndPouring reads them to pick the hand to stop.
    /// </summary>
    public bool LeftHandStillPouring = false;
    public bool RightHandStillPouring = false;

    public Transform leftIKTarget;
    public Transform rightIKTarget;

    public CrossHair leftAim;
    public CrossHair rightAim;

    Coroutine ScoobingProcess = null;
    /// <summary>
    /// Holds whichever hand's pouring coroutine was started last, and both ending coroutines stop
    /// it.
    /// </summary>
    Coroutine PouringProcess = null;

    Sauce leftSauce;
    Sauce rightSauce;
    private void Start()
    {

    }

    /// <summary>
    /// The left hand is tried only when the right-hand item is null or has no Sauce.
    /// </summary>
    public void StartPouring()
    {
        if (myController.curPicked != null && myController.curPicked.GetComponent<Sauce>())
        {
            rightSauce = myController.curPicked.GetComponent<Sauce>();
            if (rightSauce)
            {
                PouringProcess = StartCoroutine(RightHandPouring());
            }
        }
        else
        {
            if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Sauce>())
            {
                leftSauce = myController.leftCurPicked.GetComponent<Sauce>();
                if (leftSauce)
                {
                    PouringProcess = StartCoroutine(LeftHandPouring());
                }
            }
        }
    }

    public void EndPouring()
    {
        if (RightHandStillPouring)
        {
            StartCoroutine(RightEndingPouring());
        }
        else
        {
            if (LeftHandStillPouring)
            {
                StartCoroutine(LeftEndingPouring());
            }
        }
    }
    IEnumerator RightHandPouring()
    {
        // Waits for an earlier ending of this hand to clear the flag, so a new pour cannot start
        // while the hand is still releasing.
        yield return new WaitWhile(() => RightHandStillPouring == true);
        RightHandStillPouring = true;

        RaycastHit hit = rightAim.getHit();

        // Places the hand 0.2 above the aimed point, 0.1 back along the target's own forward and
        // 0.03 to the right, so the bottle is held above the spot it pours on.
        rightIKTarget.position = hit.point + transform.up * 0.2f + rightIKTarget.forward * -0.1f + transform.right * 0.03f;
        myController.rightStickTarget = rightIKTarget;
        RightHandPositionIK(1f, 3f);
        RightHandRotationIK(1f, 3f);

        yield return new WaitForSeconds(0.5f);
        rightIKTarget.GetComponent<TweenRotation>().PlayForward();
        // Sauce starts only after the tilt tween has run for its full duration.
        yield return new WaitForSeconds(rightIKTarget.GetComponent<TweenRotation>().duration);


        rightSauce.PourSauce(true);


    }

    IEnumerator LeftHandPouring()
    {
        yield return new WaitWhile(() => LeftHandStillPouring == true);
        LeftHandStillPouring = true;

        RaycastHit hit = leftAim.getHit();

        leftIKTarget.position = hit.point + transform.up * 0.2f + leftIKTarget.forward * -0.1f + transform.right * 0.03f;
        myController.leftStickTarget = leftIKTarget;
        LeftHandPositionIK(1f, 3f);
        LeftHandRotationIK(1f, 3f);

        yield return new WaitForSeconds(0.5f);
        leftIKTarget.GetComponent<TweenRotation>().PlayForward();
        yield return new WaitForSeconds(leftIKTarget.GetComponent<TweenRotation>().duration);


        leftSauce.PourSauce(true);


    }

    IEnumerator RightEndingPouring()
    {
        rightSauce.PourSauce(false);

        // Halts the pour coroutine if it is still waiting, so it cannot call PourSauce(true) after
        // this stop.
        StopCoroutine(PouringProcess);
        RightHandPositionIK(0f, 4f);
        RightHandRotationIK(0f, 4f);

        // Gives the IK blend-out one second before the target is released and the tilt is reset.
        yield return new WaitForSeconds(1f);
        myController.rightStickTarget = null;
        rightIKTarget.GetComponent<TweenRotation>().ResetToBeginning();
        // Clearing the flag last lets a waiting pour go ahead only after the reset has happened.
        RightHandStillPouring = false;

    }
    IEnumerator LeftEndingPouring()
    {
        leftSauce.PourSauce(false);

        StopCoroutine(PouringProcess);
        LeftHandPositionIK(0f, 4f);
        LeftHandRotationIK(0f, 4f);

        yield return new WaitForSeconds(1f);
        myController.leftStickTarget = null;
        leftIKTarget.GetComponent<TweenRotation>().ResetToBeginning();
        LeftHandStillPouring = false;

    }


}
