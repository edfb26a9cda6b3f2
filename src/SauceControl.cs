/*
 * Puts the chef into a saucing pose with whichever hand holds a Sauce. It turns the view, switches
 * to the chopping hierarchy and layer Camera1, sticks that hand to its IK point, ramps the hand's
 * IK weights up, and starts the pour once the rotation ramp ends. EndSaucing stops any stored
 * ramps and the pour. It then ramps all four weights to zero and restores the hierarchy, layer and
 * stick targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SauceControl : MonoBehaviour
{
    public Transform LeftIkPos;
    public Transform RightIkPos;

    public Sauce sauce;
    public bool saucing;

    public ChefController myController;

    public Choping myChopingController;

    /// <summary>
    /// Each hand's position (P) and rotation (R) weight lerps; all run on myController.
    /// </summary>
    private Coroutine leftHandPLerp, leftHandRLerp, rightHandPLerp, rightHandRLerp;
    // Start is called before the first frame update
    void Start()
    {
        // Both references are taken from this same object, replacing any value set in the
        // Inspector.
        myController = GetComponent<ChefController>();
        myChopingController = GetComponent<Choping>();
    }

    public void SuacingCall()
    {
        StartCoroutine(SaucingProcess());
    }
    public void EndSaucing()
    {
        // Calls made while not saucing return at once, so ending twice does nothing more.
        if (!saucing)
            return;
        if (leftHandPLerp != null)
        {
            myController.StopCoroutine(leftHandPLerp);

        }
        if (leftHandRLerp != null)
        {
            myController.StopCoroutine(leftHandRLerp);

        }
        if (rightHandPLerp != null)
        {
            myController.StopCoroutine(rightHandPLerp);

        }
        if (rightHandRLerp != null)
        {
            myController.StopCoroutine(rightHandRLerp);

        }

        saucing = false;
        sauce.PourSauce(false);
        // Both hands are ramped back to zero regardless of which one was saucing.
        myController.StartCoroutine(myController.LerpRightHandPositionWeight(0, 3, 0.01f));
        myController.StartCoroutine(myController.LerpRightRWeight(0, 3, 0.01f));
        myController.StartCoroutine(myController.leftLerpValue(0, 3, 0.01f));
        myController.StartCoroutine(myController.LerpLeftRWeight(0, 3, 0.01f));
        GeneralMethods.ChangeLayer(this.gameObject, "Camera2", true);
        myController.leftStickTarget = null;
        myController.rightStickTarget = null;
        myChopingController.SetOrignalHierarchy();
    }

    IEnumerator SaucingProcess()
    {
        // The left hand is checked first, so when both hands hold a Sauce the left one pours.
        if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Sauce>())
        {
            myChopingController.fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));
            myChopingController.SetChoppingHierarchy();
            GeneralMethods.ChangeLayer(this.gameObject, "Camera1", true);
            sauce = myController.leftCurPicked.GetComponent<Sauce>();
            myController.leftStickTarget = LeftIkPos;
            // Stopping this hand's earlier ramps keeps two lerps from driving the same weight at
            // once.
            if (leftHandPLerp != null)
            {
                myController.StopCoroutine(leftHandPLerp);

            }
            if (leftHandRLerp != null)
            {
                myController.StopCoroutine(leftHandRLerp);

            }
            leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(1, 3, 0.01f));
            leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1, 1.5f, 0.01f));
           
            saucing = true;
            // Yielding the Coroutine handle waits until the rotation ramp finishes, even though it
            // runs on myController; saucing is already true, so EndSaucing acts during the wait.
            yield return leftHandRLerp;
            sauce.PourSauce(true);
        }
        else if (myController.curPicked != null && myController.curPicked.GetComponent<Sauce>())
        {
            myChopingController.fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));
            myChopingController.SetChoppingHierarchy();
            GeneralMethods.ChangeLayer(this.gameObject, "Camera1", true);
            sauce = myController.curPicked.GetComponent<Sauce>();
            myController.rightStickTarget = RightIkPos;
            if (rightHandPLerp != null)
            {
                myController.StopCoroutine(rightHandPLerp);

            }
            if (rightHandRLerp != null)
            {
                myController.StopCoroutine(rightHandRLerp);

            }
            rightHandPLerp = myController.StartCoroutine(myController.LerpRightHandPositionWeight(1, 3, 0.01f));
            rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1, 1.5f, 0.01f));
            saucing = true;
            yield return rightHandRLerp;
            sauce.PourSauce(true);
        }
        else
        {
            // With no Sauce in either hand, only a warning is shown.
            WarningText.warning.ShowWarning("Pick Up A Sauce Bottle First", 2);
        }
    }
}
