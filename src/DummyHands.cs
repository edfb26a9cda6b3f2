/*
 * Pins one hand of the animated rig to a target Transform by IK, and sets the Animator integers
 * that choose each hand's hold pose.
 */
using UnityEngine;

public class DummyHands : MonoBehaviour
{
    public Transform RightTarget;
    public Transform LeftTarget;

    public Animator anim;

    public float rIKPosWeight = 1;
    public float rIKRotWeight = 1;
    public float lIKPosWeight = 1;
    public float lIKRotWeight = 1;

    void Start()
    {

    }

    /// <summary>
    /// Only one hand is driven per pass. With both targets set the right one wins, and with neither
    /// set no IK goal is touched here.
    /// </summary>
    void OnAnimatorIK(int layer)
    {
        if (RightTarget != null)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.RightHand, rIKPosWeight);
            anim.SetIKRotationWeight(AvatarIKGoal.RightHand, rIKRotWeight);

            anim.SetIKPosition(AvatarIKGoal.RightHand, RightTarget.position);
            anim.SetIKRotation(AvatarIKGoal.RightHand, RightTarget.rotation);
        }
        else if (LeftTarget != null)
        {
            anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, lIKPosWeight);
            anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, lIKRotWeight);

            anim.SetIKPosition(AvatarIKGoal.LeftHand, LeftTarget.position);
            anim.SetIKRotation(AvatarIKGoal.LeftHand, LeftTarget.rotation);
        }
    }

    /// <summary>
    /// The Animator controller must have an int parameter named LeftHoldIndex, and RightHoldIndex
    /// for the method below.
    /// </summary>
    public void SetLeftHandPose(int index)
    {
        anim.SetInteger("LeftHoldIndex", index);
    }

    public void SetRightHandPose(int index)
    {
        anim.SetInteger("RightHoldIndex", index);
    }

}
