using UnityEngine;
/// <summary>
/// Starts IK weight tweens on myController. The fields one to four each hold the running tween for
/// one hand channel, so a new call stops the old tween first.
/// </summary>
public class Chef : MonoBehaviour
{
    public ChefController myController;
    public Animator anim;

    Coroutine one, two, three, four;

    public void RightHandPositionIK(float targetValue, float speed)
    {
        // StopCoroutine is called on myController because that MonoBehaviour started the
        // coroutine.
        if(one != null)
        myController.StopCoroutine(one);
        one = myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandPositionIK(float targetValue, float speed)
    {
        if (two != null)
            myController.StopCoroutine(two);
        two = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }

    // Ik Rotation
    public void RightHandRotationIK(float targetValue, float speed)
    {
        if (three != null)
            myController.StopCoroutine(three);
        three = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandRotationIK(float targetValue, float speed)
    {
        if (four != null)
            myController.StopCoroutine(four);
        four = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }




    /// <summary>
    /// These overloads also set the hand's target transform on myController before tweening.
    /// </summary>
    public void RightHandPositionIK(Transform rightPTarget,float targetValue, float speed)
    {
        if (one != null)
            myController.StopCoroutine(one);

        myController.rightStickTarget = rightPTarget;
        one = myController.StartCoroutine(myController.LerpRightHandPositionWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandPositionIK(Transform leftPTarget,float targetValue, float speed)
    {
        if (two != null)
            myController.StopCoroutine(two);

        myController.leftStickTarget = leftPTarget;
        two = myController.StartCoroutine(myController.leftLerpValue(targetValue, speed, 0.01f));
    }

    // Ik Rotation
    public void RightHandRotationIK(Transform rightRTarget, float targetValue, float speed)
    {
        if (three != null)
            myController.StopCoroutine(three);

        myController.rightStickTarget = rightRTarget;
        three = myController.StartCoroutine(myController.LerpRightRWeight(targetValue, speed, 0.01f));
    }

    public void LeftHandRotationIK(Transform leftRTarget, float targetValue, float speed)
    {
        if (four != null)
            myController.StopCoroutine(four);

        myController.leftStickTarget = leftRTarget;
        four = myController.StartCoroutine(myController.LerpLeftRWeight(targetValue, speed, 0.01f));
    }
}
