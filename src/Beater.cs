/*
 * Spins both arms of a beater each frame while BeaterRunning is true, enabling the arm colliders
 * only during the spin. StopBeater just clears the flag; the loop exits on its next frame and
 * disables the colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Beater : MonoBehaviour
{
    public bool BeaterRunning;

    public Transform leftArm;
    public Transform rightArm;
    public Collider leftArmCollider, rightArmCollider;

    /// <summary>
    /// Passed to Transform.Rotate each frame, which applies it as Euler degrees in local space, so
    /// the spin speed follows the frame rate.
    /// </summary>
    public Vector3 rtation;

    void Start()
    {
     
    }

    public void RunBeater()
    {
        // Only one spin loop runs, even when run again while running or right after a stop.
        StopAllCoroutines();
        BeaterRunning = true;
        StartCoroutine(RunningBeater());
    }

    public void StopBeater()
    {
        BeaterRunning = false;
    }

    IEnumerator RunningBeater()
    {
        leftArmCollider.enabled = true;
        rightArmCollider.enabled = true;
        while (BeaterRunning)
        {
            rightArm.Rotate(rtation);
            leftArm.Rotate(rtation);
            yield return null;
        }
        leftArmCollider.enabled = false;
        rightArmCollider.enabled = false;
    }
}
