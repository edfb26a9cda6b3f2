/*
 * Moves a character's hand onto a scoop or pour pose with IK when the object it holds has a Scoop
 * component. StartScoobing uses the right hand's held object before the left. It starts a pouring
 * coroutine if the scoop's fill is set, and a scooping coroutine otherwise. Each starting
 * coroutine places its hand's IK target at the CrossHair hit, gives that target to myController as
 * a stick target and raises the IK weights to 1. EndScoobing and EndPouring start ending
 * coroutines that lower the weights to 0, wait one second, then clear the stick target and the
 * hand flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoopControll : Chef
{
    /// <summary>
    /// Each flag is set once its hand's starting coroutine gets past its wait, and is cleared by
    /// the matching ending coroutine one second later. The flags gate new starts and choose which
    /// hand an ending resets.
    /// </summary>
    public bool RightHandScoobing;
    public bool RightHandStillPouring;
    public bool LeftHandScoobing;
    public bool LeftHandStillPouring;

    public Transform leftIKTarget, rightIKTarget;
    public CrossHair leftAim,rightAim;


    /// <summary>
    /// Only the latest coroutine of each kind is kept, so a new start overwrites the handle that an
    /// ending coroutine would stop.
    /// </summary>
    Coroutine ScoobingProcess;
    Coroutine PouringProcess;
    Scoop leftScoop, rightScoop;

    private void Start(){            
        
    }

    /// <summary>
    /// If both hands hold a Scoop, only the right one is used.
    /// </summary>
    public void StartScoobing() {
        if (myController.curPicked && myController.curPicked.GetComponent<Scoop>()) {
            rightScoop = myController.curPicked.GetComponent<Scoop>();
            if(rightScoop.fill)
                PouringProcess = StartCoroutine (RightHandPouring ());
            else
                ScoobingProcess =  StartCoroutine (RightHandScoob ());
        }else if (myController.leftCurPicked && myController.leftCurPicked.GetComponent<Scoop> ()) {
            leftScoop = myController.leftCurPicked.GetComponent<Scoop> ();
            if(leftScoop.fill)
                PouringProcess = StartCoroutine (LeftHandPouring());
            else
                ScoobingProcess =  StartCoroutine (LeftHandScoob());
        }
    }


    public void EndScoobing(){
        if (RightHandScoobing || LeftHandScoobing) {
            StartCoroutine (EndingScoobing());
        }
        if (RightHandStillPouring || LeftHandStillPouring) {
            StartCoroutine (EndingPouring());
        }
    }

    IEnumerator RightHandScoob(){
        
        // A second start for the same hand waits here until an ending coroutine has cleared the
        // flag.
        yield return new WaitWhile(() => RightHandScoobing);
        RightHandScoobing = true;
        RaycastHit hit = rightAim.getHit ();
        // The z offset runs along the target's own forward axis and the x offset along the body's
        // right axis.
        rightIKTarget.position = hit.point + rightIKTarget.forward*rightScoop.rightHandOffset.z + transform.right*rightScoop.rightHandOffset.x;
        myController.rightStickTarget = rightIKTarget;
        // The ending coroutines later lower these same weights to 0.
        RightHandPositionIK (1f, 3);
        RightHandRotationIK (1f, 3);
    }
 
    IEnumerator LeftHandScoob(){
        
        yield return new WaitWhile(() => LeftHandScoobing);
        LeftHandScoobing = true;
        RaycastHit hit = leftAim.getHit ();
        // The left hand reuses rightHandOffset, but its x offset is mirrored through
        // -transform.right.
        leftIKTarget.position = hit.point + leftIKTarget.forward*leftScoop.rightHandOffset.z + -transform.right*leftScoop.rightHandOffset.x;
        myController.leftStickTarget = leftIKTarget;
        LeftHandPositionIK (1f, 3);
        LeftHandRotationIK (1f, 3);
    }



    IEnumerator EndingScoobing(){
        // The pending scooping coroutine is stopped first, so it cannot set a stick target after
        // the hand is released.
        StopCoroutine (ScoobingProcess);
        // Right is checked before left, so when both flags are set only the right hand is reset on
        // this call.
        if (RightHandScoobing) {
            RightHandPositionIK (0f, 4);
            RightHandRotationIK (0f, 4);
        } else if (LeftHandScoobing) {
            LeftHandPositionIK (0f, 4);
            LeftHandRotationIK (0f, 4);
        }
        // The one-second wait lets the weights drop before the stick target is cleared.
        yield return new WaitForSeconds(1f);
        if (RightHandScoobing) {
            myController.rightStickTarget = null;
            RightHandScoobing = false;
        } else if (LeftHandScoobing) {
            myController.leftStickTarget = null;
            LeftHandScoobing = false;
        }
    }

    IEnumerator RightHandPouring(){
        
        yield return new WaitWhile(() => RightHandStillPouring);
        RightHandStillPouring = true;
        RaycastHit hit = rightAim.getHit ();
        // Fixed pose: 0.1 up, 0.1 back along the target's forward axis and 0.03 to the body's
        // right.
        rightIKTarget.position = hit.point + transform.up*.1F + rightIKTarget.forward*-.1F + transform.right*.03f;
        myController.rightStickTarget = rightIKTarget;
        RightHandPositionIK (1f, 3);
        RightHandRotationIK (1f, 3);

        // The hand first settles for half a second. The tween then tilts the target, and once it
        // has run for its full duration the held scoop's MakeScoopFall is called.
        yield return new WaitForSeconds (.5f);
        rightIKTarget.GetComponent<TweenRotation> ().PlayForward ();
        yield return new WaitForSeconds (rightIKTarget.GetComponent<TweenRotation> ().duration);
        myController.curPicked.GetComponent<Scoop> ().MakeScoopFall ();
    }


    IEnumerator LeftHandPouring(){
        
        yield return new WaitWhile(() => LeftHandStillPouring);
        LeftHandStillPouring = true;
        RaycastHit hit = leftAim.getHit ();
        leftIKTarget.position = hit.point + transform.up*.1F + leftIKTarget.forward*-.1F + -transform.right*.03f;
        myController.leftStickTarget = leftIKTarget;
        LeftHandPositionIK (1f, 3);
        LeftHandRotationIK (1f, 3);
        yield return new WaitForSeconds (.5f);
        leftIKTarget.GetComponent<TweenRotation> ().PlayForward ();
        yield return new WaitForSeconds (leftIKTarget.GetComponent<TweenRotation> ().duration);
        myController.leftCurPicked.GetComponent<Scoop> ().MakeScoopFall ();
    }

    public void EndPouring(){
        // Unlike EndScoobing, this starts the ending without checking any flags.
        StartCoroutine (EndingPouring());
    }
    IEnumerator EndingPouring(){
        StopCoroutine (PouringProcess);
        // Both hands are checked on their own here, unlike in EndingScoobing.
        if (RightHandStillPouring) {
            RightHandPositionIK (0f, 4);
            RightHandRotationIK (0f, 4);
        }
        if (LeftHandStillPouring) {
            LeftHandPositionIK (0f, 4);
            LeftHandRotationIK (0f, 4);
        }
        yield return new WaitForSeconds(1f);
        if (RightHandStillPouring) {
            myController.rightStickTarget = null;
            // The tween is rewound so the next pour starts from the unrotated target.
            rightIKTarget.GetComponent<TweenRotation> ().ResetToBeginning ();
            RightHandStillPouring = false;
        }
        if (LeftHandStillPouring) {
            myController.leftStickTarget = null;
            leftIKTarget.GetComponent<TweenRotation> ().ResetToBeginning ();
            LeftHandStillPouring = false;
        }
    }
}
