/*
 * Moves a character's hands onto objects and burners through Unity's animator IK, fading per-hand
 * IK weights in and out over time and leaning the body toward distant targets. Public entry points
 * start coroutines that set animator parameters, record a target and a world-space goal (rPos or
 * lPos), and ramp the weights up. They then wait for the public flags rightHandOccupied,
 * leftHandOccupied or brunerGrabed to turn true before ramping the weights back down. OnAnimatorIK
 * reads these shared weights and goals on every IK pass. Each hand keeps one handle per weight so
 * that a new ramp stops the old one first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChefController : MonoBehaviour
{
    [Header("Right Hand Objects Picking")]
    public float rightHandPWeight;
    public float rightHandRWeight;
    public float rightHandRange;
    /// <summary>
    /// LeanForward compares the camera-to-target distance against this value for both hands. When
    /// the target is closer, no lean happens.
    /// </summary>
    public float rightHandBentRange;
    public Transform RightHandBone;
    public Transform[] InhandObjects;
    /// <summary>
    /// The pick coroutines wait for this to become true and set it back to false only after a drop
    /// has fully retracted the hand. It also chooses the drop branch when the ray misses a
    /// Pickable.
    /// </summary>
    public bool rightHandOccupied = false;

    [Header("Left Hand Objects Picking")]
    public float leftHandPWeight;
    public float leftHandRWeight;
    public float leftHandRange;
    public float leftHandBentRange;
    public Transform LeftHandBone;
    public Transform[] leftInhandObjects;
    public bool leftHandOccupied = false;

    [Header("Hearth Interaction")]
    public bool brunerGrabed = false;



    [Header("For In Use")]
    [Tooltip("Auto Get On Runtime")]
    public Pickable curPicked;
    public Pickable leftCurPicked;
    [Tooltip("Auto Get When Picking Any Object With Righ Hand")]
    public Transform rightTarget;
    /// <summary>
    /// World-space IK goal for the right hand. It is captured once when picking, so it does not
    /// follow the object if the object moves. On a drop it is set 0.2 units above the drop point.
    /// </summary>
    public Vector3 rPos;
    [Tooltip("Auto Get When Picking Any Object With Left Hand")]
    public Transform leftTarget;
    public Vector3 lPos;
    [Tooltip("Auto Get On Runtime")]
    public Camera mainCam;
    [Tooltip("Auto Get On Runtime")]
    public Animator animator;

    /// <summary>
    /// Handles to the running weight ramps. Every caller stops the stored ramp before starting a
    /// new one, so two ramps never fight over the same weight.
    /// </summary>
    public Coroutine rightHandPLerp;
    public Coroutine leftHandPLerp;
    public Coroutine rightHandRLerp;
    public Coroutine leftHandRLerp;

    /// <summary>
    /// While either stick target is set, OnAnimatorIK skips the rPos/lPos goals for both hands and
    /// drives position and rotation to this transform instead.
    /// </summary>
    public Transform rightStickTarget;
    public Transform leftStickTarget;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        mainCam = Camera.main;
    }

    /// <summary>
    /// Right-hand entry from a raycast. A Pickable hit starts a grab; any other hit drops a held
    /// item at the hit point.
    /// </summary>
    public void Pick(RaycastHit hit)
    {
        StartCoroutine(FixedReplace(hit));
    }

    /// <summary>
    /// Right-hand pick from a Pickable directly. Its drop branch leaves rPos unchanged, so the hand
    /// reaches back to the last recorded goal.
    /// </summary>
    public void RightPick(Pickable pickable) {
        StartCoroutine(RightHandPicking(pickable));
    }

    /// <summary>
    /// Grab: raise the position weight to 1, lean if needed, wait until the hand is marked
    /// occupied, then fade the weight to 0 so the animated hold pose takes over.
    /// </summary>
    IEnumerator RightHandPicking(Pickable hit)
    {
        if (hit.gameObject.CompareTag("Pickable"))
        {
            curPicked = hit;
            animator.SetBool("Grab",true);
            animator.SetInteger("HoldIndex", curPicked.holdAnimationIndex);
            rightTarget = curPicked.transform;
            rPos = rightTarget.position;
            curPicked.RightGoingToPick = true;
            if (rightHandPLerp != null)
            {
                StopCoroutine(rightHandPLerp);
            }
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 1.5f, 0.01f));
            StartCoroutine(LeanForward(false, rightTarget, 0));

            yield return new WaitUntil(() => rightHandOccupied == true);
            
            if (rightHandPLerp != null)
            {
                StopCoroutine(rightHandPLerp);
            }
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 1.5f, 0.01f));

        }
        else
        {
            // Drop only runs when something is held; with an empty hand a non-Pickable call does
            // nothing.
            if (rightHandOccupied)
            {
                if (rightHandPLerp != null)
                {
                    StopCoroutine(rightHandPLerp);
                }
                // Yielding on the handle waits for the reach to finish before releasing. With a
                // threshold of 0.05, the reach ends once the weight is within 0.05 of 1.
                rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 4, 0.05f));
                yield return rightHandPLerp;

                animator.SetBool("Grab", false);
                if (curPicked != null)
                {
                    curPicked.DropMe();
                }
                curPicked = null;
                // The retract uses a faster speed (5) and a tighter threshold (0.01). The occupied
                // flag clears only after the retract ends, so a new pick cannot start mid-retract.
                rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 5, 0.01f));
                yield return rightHandPLerp;
                rightHandOccupied = false;
            }
        }
    }

    public void DropItem(Transform dropItem) {
        StartCoroutine(RightHandDroping(dropItem));
    }
    /// <summary>
    /// Drops the held item onto a given transform: reach 0.2 units above it, call DropMe, retract,
    /// then free the hand.
    /// </summary>
    IEnumerator RightHandDroping(Transform dropItem)
    {
        if (rightHandOccupied)
        {
            rPos = dropItem.position + Vector3.up * 0.2f;
            if (rightHandPLerp != null)
            {
                StopCoroutine(rightHandPLerp);
            }
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 4, 0.05f));
            yield return rightHandPLerp;

            animator.SetBool("Grab", false);
            if (curPicked != null)
            {
                curPicked.DropMe();
            }
            curPicked = null;
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 5, 0.01f));
            yield return rightHandPLerp;
            rightHandOccupied = false;
        }
    }

    public void LeftPick(RaycastHit hit)
    {
        StartCoroutine(LeftHandPicking(hit));
    }

    /// <summary>
    /// Same grab and drop flow as RightHandPicking, but driven by a raycast. GetComponentInParent
    /// lets the hit collider sit on a child of the Pickable.
    /// </summary>
    IEnumerator FixedReplace(RaycastHit hit)
    {
        if (hit.collider.CompareTag("Pickable"))
        {
            curPicked = hit.collider.GetComponentInParent<Pickable>();
            animator.SetBool("Grab",true);
            animator.SetInteger("HoldIndex", curPicked.holdAnimationIndex);
            rightTarget = curPicked.transform;
            rPos = rightTarget.position;
            curPicked.RightGoingToPick = true;
            if (rightHandPLerp != null)
            {
                StopCoroutine(rightHandPLerp);
            }
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 1.5f, 0.01f));
            StartCoroutine(LeanForward(false, rightTarget, 0));

            yield return new WaitUntil(() => rightHandOccupied == true);
            
            if (rightHandPLerp != null)
            {
                StopCoroutine(rightHandPLerp);
            }
            rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 1.5f, 0.01f));

        }
        else
        {
            if (rightHandOccupied)
            {
                // Raising the goal 0.2 units above the surface point keeps the hand from aiming
                // into the surface.
                rPos = hit.point + Vector3.up * 0.2f;
                if (rightHandPLerp != null)
                {
                    StopCoroutine(rightHandPLerp);
                }
                rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 4, 0.05f));

                yield return rightHandPLerp;

                animator.SetBool("Grab", false);
                if (curPicked != null)
                {
                    curPicked.DropMe();
                }
                curPicked = null;
                rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 5, 0.01f));
                yield return rightHandPLerp;

                rightHandOccupied = false;
            }
        }
    }

    /// <summary>
    /// Left-hand mirror of FixedReplace. It uses the L_ animator parameters, leftLerpValue and
    /// leftHandOccupied.
    /// </summary>
    IEnumerator LeftHandPicking(RaycastHit hit)
    {
        if (hit.collider.CompareTag("Pickable"))
        {
            leftCurPicked = hit.collider.GetComponentInParent<Pickable>();
            animator.SetBool("L_Grab",true);
            animator.SetInteger("L_HoldIndex", leftCurPicked.holdAnimationIndex);
            leftTarget = leftCurPicked.transform;
            lPos =  leftTarget.position;
            leftCurPicked.LeftGoingToPick = true;
            if (leftHandPLerp != null)
            {
                StopCoroutine(leftHandPLerp);
            }
            leftHandPLerp = StartCoroutine(leftLerpValue(1, 1.5f, 0.01f));
            StartCoroutine(LeanForward(true, leftTarget, 0));


            yield return new WaitUntil(() => leftHandOccupied == true);
            
            if (leftHandPLerp != null)
            {
                StopCoroutine(leftHandPLerp);
            }
            leftHandPLerp = StartCoroutine(leftLerpValue(0, 1.5f, 0.01f));

        }
        else
        {
            if (leftHandOccupied)
            {
                lPos = hit.point + Vector3.up * 0.2f;
                if (leftHandPLerp != null)
                {
                    StopCoroutine(leftHandPLerp);
                }
                leftHandPLerp = StartCoroutine(leftLerpValue(1, 4, 0.05f));


                yield return leftHandPLerp;

                animator.SetBool("L_Grab", false);
                if (leftCurPicked != null)
                {
                    leftCurPicked.DropMe();
                }
                leftCurPicked = null;
                leftHandPLerp = StartCoroutine(leftLerpValue(0, 5, 0.01f));
                yield return leftHandPLerp;
                leftHandOccupied = false;
            }
        }
    }

    /// <summary>
    /// Chooses which hand turns the burner; each side runs on its own coroutine.
    /// </summary>
    public void Hearth(RaycastHit hit, bool leftHand) {
        if(leftHand) {
            StartCoroutine(TurnOnHearthLeft(hit));
        } else {
            StartCoroutine(TurnOnHearthRight(hit));
        }
    }

    IEnumerator TurnOnHearth(RaycastHit hit)
    {
        Camera.main.cullingMask = 9;
        rightTarget = hit.collider.transform;
        rPos = rightTarget.position;
        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;
        if (rightHandPLerp != null)
        {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 1, 0.01f));
        StartCoroutine(LeanForward(false, rightTarget, 0));

        yield return new WaitUntil(() => brunerGrabed == true);
        animator.SetBool("Burner", true);

        yield return new WaitForSeconds(1);

        animator.SetBool("Burner", false);
        brunerGrabed = false;
        if (rightHandPLerp != null)
        {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 1, 0.01f));
    }

    /// <summary>
    /// The burner's leftIkPos becomes a stick target, so the hand matches both its position and its
    /// rotation. Both weights rise at speed 2, and the lean holds for one second before returning.
    /// </summary>
    IEnumerator TurnOnHearthLeft(RaycastHit hit)
    {
        leftStickTarget = hit.collider.GetComponent<HearthBurner>().leftIkPos;
        hit.collider.GetComponent<HearthBurner>().goingToTurn = true;
        if (leftHandPLerp != null)
        {
            StopCoroutine(leftHandPLerp);
        }
        leftHandPLerp = StartCoroutine(leftLerpValue(1, 2, 0.1f));
        if (leftHandRLerp != null) {
            StopCoroutine(leftHandRLerp);
        }
         leftHandRLerp = StartCoroutine(LerpLeftRWeight(1,2,0.1f));
        StartCoroutine(LeanForward(true, leftStickTarget, 1));

        yield return new WaitUntil(() => brunerGrabed == true);
        animator.SetBool("L_Burner", true);

        // The L_Burner parameter stays true for one second, then both weights start fading:
        // position at speed 2, rotation at speed 3.
        yield return new WaitForSeconds(1);

        animator.SetBool("L_Burner", false);
        brunerGrabed = false;
        if (leftHandPLerp != null)
        {
            StopCoroutine(leftHandPLerp);
        }
        leftHandPLerp = StartCoroutine(leftLerpValue(0, 2, 0.1f));
        if (leftHandRLerp != null) {
            StopCoroutine(leftHandRLerp);
        }
         leftHandRLerp = StartCoroutine(LerpLeftRWeight(0,3,0.1f));
        // The stick target is cleared one second into the fade. At 60 fps a speed-2 fade shrinks
        // the weight by about 3.3% per frame, leaving roughly 13% of it after one second; IK then
        // falls back to the lPos branch.
        yield return new WaitForSeconds(1);
        leftStickTarget = null;
    }

    /// <summary>
    /// Right-hand mirror of TurnOnHearthLeft, using the burner's IkPos and the Burner parameter.
    /// </summary>
    IEnumerator TurnOnHearthRight(RaycastHit hit)
    {
        HearthBurner targHit = hit.collider.GetComponent<HearthBurner>();
        rightStickTarget = targHit.IkPos;
        targHit.goingToTurn = true;
        if (rightHandPLerp != null)
        {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(1, 2, 0.1f));
        if (rightHandRLerp != null) {
            StopCoroutine(rightHandRLerp);
        }
        rightHandRLerp = StartCoroutine(LerpRightRWeight(1,2,0.1f));
        StartCoroutine(LeanForward(false, rightStickTarget, 1));

        yield return new WaitUntil(() => brunerGrabed == true);
        animator.SetBool("Burner", true);

        yield return new WaitForSeconds(1);

        animator.SetBool("Burner", false);
        brunerGrabed = false;
        if (rightHandPLerp != null)
        {
            StopCoroutine(rightHandPLerp);
        }
        rightHandPLerp = StartCoroutine(LerpRightHandPositionWeight(0, 2, 0.1f));
        if (rightHandRLerp != null) {
            StopCoroutine(rightHandRLerp);
        }
        rightHandRLerp = StartCoroutine(LerpRightRWeight(0,3,0.1f));
        yield return new WaitForSeconds(1);
        rightStickTarget = null;
    }

    /// <summary>
    /// Unity calls this during the IK pass. In the normal branch only position goals are set, and
    /// only for hands that have a target.
    /// </summary>
    private void OnAnimatorIK(int layer)
    {
        if (leftStickTarget == null && rightStickTarget == null)
        {


            if (rightTarget != null)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rPos);
            }

            if (leftTarget != null)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, lPos);
            }

        }
        // The stick branches run after the normal block, so they override it for their hand
        // whenever a stick target exists.
        if (leftStickTarget != null) {
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRWeight);
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, leftStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, leftStickTarget.rotation);
        }
        if (rightStickTarget != null) {
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandRWeight);
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.RightHand, rightStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, rightStickTarget.rotation);
        }
    }

    /// <summary>
    /// Eases the weight toward target by the fraction speed*deltaTime of the remaining gap each
    /// frame. For example, going from 0 to 1 at speed 1.5 and a deltaTime of 0.02 closes 3% per
    /// frame and takes about 150 frames (3 s) to get within 0.01. The loop stops inside the
    /// threshold without snapping, so the weight can end at 0.99. When speed*deltaTime reaches 1,
    /// Lerp clamps and jumps straight to target.
    /// </summary>
    public IEnumerator LerpRightHandPositionWeight(float target, float speed, float sharpThreshold)
    {
        var current = rightHandPWeight;
        while (Mathf.Abs(rightHandPWeight - target) > sharpThreshold)
        {
            rightHandPWeight = Mathf.Lerp(rightHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            // Exits when a frame leaves the weight exactly at its starting value, for instance
            // when deltaTime is zero on the first frame.
            if (current == rightHandPWeight)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same easing as LerpRightHandPositionWeight, applied to the right rotation weight.
    /// </summary>
    public IEnumerator LerpRightRWeight(float target, float speed, float sharpThreshold)
    {
        var current = rightHandRWeight;
        while (Mathf.Abs(rightHandRWeight - target) > sharpThreshold)
        {
            rightHandRWeight = Mathf.Lerp(rightHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if (current == rightHandRWeight)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Same easing, applied to the left rotation weight.
    /// </summary>
    public IEnumerator LerpLeftRWeight(float target, float speed, float sharpThreshold)
    {
        var current = leftHandRWeight;
        while (Mathf.Abs(leftHandRWeight - target) > sharpThreshold)
        {
            leftHandRWeight = Mathf.Lerp(leftHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if (current == leftHandRWeight)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same easing, applied to the left position weight.
    /// </summary>
    public IEnumerator leftLerpValue(float target, float speed, float sharpThreshold)
    {
        var current = leftHandPWeight;
        while (Mathf.Abs(leftHandPWeight - target) > sharpThreshold)
        {
            leftHandPWeight = Mathf.Lerp(leftHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            if (current == leftHandPWeight)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Moves this transform toward a point 0.7 below the target in its parent's space, waits
    /// middleDilay seconds, then moves back and snaps to the starting local position. It needs a
    /// parent transform. It returns at once if the camera is within rightHandBentRange of the
    /// target or that hand is already occupied.
    /// </summary>
    public IEnumerator LeanForward(bool leftHand, Transform targetPosition, float middleDilay)
    {
        var inpos = transform.localPosition;
        if (leftHand)
        {
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < rightHandBentRange || leftHandOccupied)
            {
                yield break;
            }
        }
        else
        {
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < rightHandBentRange || rightHandOccupied)
            {
                yield break;
            }
        }
        // Converts the target into parent space because localPosition is measured there. A target
        // at parent-local (0.5, 1.2, 2) gives a lean goal of (0.5, 0.5, 2).
        var tempPosition = transform.parent.InverseTransformPoint(targetPosition.position);
        tempPosition = new Vector3(tempPosition.x, tempPosition.y - 0.7f, tempPosition.z);
        if (leftHand)
        {
            yield return StartCoroutine(LeftLerpPosition(tempPosition, 2, 0.25f));
        }
        else
        {
            yield return StartCoroutine(RightLerpPosition(tempPosition, 2, 0.25f));
        }

        yield return new WaitForSeconds(middleDilay);
        if (leftHand)
        {
            yield return StartCoroutine(LeftLerpPosition(inpos, 3, 0.1f));
        }
        else
        {
            yield return StartCoroutine(RightLerpPosition(inpos, 3, 0.1f));
        }

        // The return loop stops within 0.1 of the start, so this snap removes the leftover offset.
        transform.localPosition = inpos;
    }
    /// <summary>
    /// Moves at a constant rate scaled by the right position weight, with a floor of 0.1 so it
    /// never stalls. Multiplier 2 with weight 0.5 gives 1 unit/s; with weight 0 it gives 0.2
    /// units/s. It runs until GeneralMethods.ComparePosition accepts the position for thresh.
    /// </summary>
    public IEnumerator RightLerpPosition(Vector3 targetPosition, float multiplier, float thresh)
    {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh))
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier * Time.deltaTime * (rightHandPWeight > 0.1 ? rightHandPWeight : 0.1f));
            yield return null;
        }
    }
    /// <summary>
    /// Same as RightLerpPosition, but the speed is scaled by the left position weight.
    /// </summary>
    public IEnumerator LeftLerpPosition(Vector3 targetPosition, float multiplier, float thresh)
    {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh))
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier * Time.deltaTime * (leftHandPWeight > 0.1 ? leftHandPWeight : 0.1f));
            yield return null;
        }
    }
}
