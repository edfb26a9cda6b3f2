/*
 * Base for hand-action scripts such as BeaterController. The coroutines are started and stopped on
 * myController rather than on this component, so they belong to that controller, and StopCoroutine
 * must target the same object that started them. The position and rotation helpers each come in
 * two forms: one tweens only the weight, and the other first assigns the hand's stick target.
 */
using UnityEngine;
/// <summary>
/// Starts IK weight tweens on myController. Each Lerp field holds the running tween of one hand's
/// position (P) or rotation (R) weight, so a new call stops the old tween first.
/// </summary>
public class Chef : MonoBehaviour
{
    public ChefController myController;
    public Animator anim;

    /// <summary>
    /// Stays null until that hand's first call, which is why each helper checks it before stopping.
    /// </summary>
    Coroutine rightHandPLerp, leftHandPLerp, rightHandRLerp, leftHandRLerp;

    /// <summary>
    /// Tweens the weight only and leaves the stick target as it is. BeaterController passes (1, 3)
    /// to raise it and (0, 5) to lower it.
    /// </summary>
    public void RightHandPositionIK(float targetValue, float speed)
    {
        if(rightHandPLerp != null)
        myController.StopCoroutine(rightHandPLerp);
        rightHandPLerp = myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandPositionIK(float targetValue, float speed)
    {
        if (leftHandPLerp != null)
            myController.StopCoroutine(leftHandPLerp);
        leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }

    // Ik Rotation
    public void RightHandRotationIK(float targetValue, float speed)
    {
        if (rightHandRLerp != null)
            myController.StopCoroutine(rightHandRLerp);
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandRotationIK(float targetValue, float speed)
    {
        if (leftHandRLerp != null)
            myController.StopCoroutine(leftHandRLerp);
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }




    /// <summary>
    /// Sets the right stick target before the tween starts.
    /// </summary>
    public void RightHandPositionIK(Transform rightPTarget,float targetValue, float speed)
    {
        if (rightHandPLerp != null)
            myController.StopCoroutine(rightHandPLerp);

        myController.rightStickTarget = rightPTarget;
        rightHandPLerp = myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandPositionIK(Transform leftPTarget,float targetValue, float speed)
    {
        if (leftHandPLerp != null)
            myController.StopCoroutine(leftHandPLerp);

        myController.leftStickTarget = leftPTarget;
        leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }

    // Ik Rotation
    public void RightHandRotationIK(Transform rightRTarget, float targetValue, float speed)
    {
        if (rightHandRLerp != null)
            myController.StopCoroutine(rightHandRLerp);

        // The rotation overloads write the same stick target field as the position overloads, so
        // whichever call ran last leaves its transform there for that hand.
        myController.rightStickTarget = rightRTarget;
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandRotationIK(Transform leftRTarget, float targetValue, float speed)
    {
        if (leftHandRLerp != null)
            myController.StopCoroutine(leftHandRLerp);

        myController.leftStickTarget = leftRTarget;
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }
}
