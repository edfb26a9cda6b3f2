/*
 * Drives a draggable cutting instrument. PickedWorking starts a coroutine that runs once per frame
 * while the picking finger stays down. Each frame it moves the scissor under the finger, snapping
 * it onto any surface hit that carries the working tag. It also switches the cutting colliders on
 * and off in an alternating cut/stop delay cycle, and plays animations and sound. On release it
 * checks accuracy through Manager, stops the effects and waits for ReachBack to return the
 * instrument. Global.hasPremium and Global.hasDoubleAbilityReward choose which of four animation
 * arrays is used.
 */
using System.Collections;
using UnityEngine;

public class Scissor : Instrument
{
    public float rotationSpeed, backReachTime;
    public Vector3 minRotation, maxRotation, DragPositionOffset;
    public Vector2 RaycastScreenOffest;
    public AudioClip clip;
    public bool ifScissorAnim;
    public Animation[] defaultScissorAnimations;
    public Animation[] defaultBoostedScissorAnimations;
    public Animation[] premiumScissorAnimations;
    public Animation[] premiumBoostedScissorAnimations;
    public Animator dummyHandAnim;
    /// <summary>
    /// The hash is computed once and reused, so each SetBool call in Play and Stop avoids a string
    /// lookup.
    /// </summary>
    public int scissorCutHashID = Animator.StringToHash("Cut");

    /// <summary>
    /// Returns at once; the drag itself continues across frames inside the coroutine.
    /// </summary>
    public override void PickedWorking(Touch mainTouch, LayerMask mask) {
        StartCoroutine(Picked(mainTouch, mask));
    }

    public IEnumerator Picked(Touch mainTouch, LayerMask mask) {
        Using = true;
        // Clears the bit of the "Camera2" layer so the drag raycast ignores colliders on that
        // layer.
        mask = mask & ~(1 << LayerMask.NameToLayer("Camera2"));
        TriggeringCollidersState(true);
        // Touch is a per-frame value, so only the finger id is kept and the touch is fetched again
        // every frame.
        int fingerID = mainTouch.fingerId;
        while (true) {
            // The finger is looked up by its id, which need not be its index among the touches.
            mainTouch = System.Array.Find(Input.touches, t => t.fingerId == fingerID);
            // On release or cancel the order is: delays reset, accuracy checked, animation and
            // sound stopped, colliders off, Using cleared, and then the slide back.
            if (mainTouch.phase == TouchPhase.Ended || mainTouch.phase == TouchPhase.Canceled) {
                ResetDelays();
                // Global.cut is set true on every held frame, so accuracy is checked only if at
                // least one frame of dragging passed.
                if(Global.cut)
                    Manager.manager.CheckAccuracy();
                if (ifScissorAnim)
                    StopScissorAnimation();
                source.Stop();
                TriggeringCollidersState(false);
                Using = false;
                // Waiting on the nested coroutine means Picked finishes only after ReachBack has
                // finished.
                yield return StartCoroutine(ReachBack(backReachTime));
                yield break;
            }
            Global.cut = true;
            // While the cut delay is positive, colliders stay on and it counts down. For example,
            // 0.2 s at 1/60 s frames gives about 12 cutting frames. The value is then clamped to
            // 0, so later frames take the second branch.
            if (currentInsCutDelay > 0) {
                currentInsCutDelay -= Time.deltaTime;
                TriggeringCollidersState(true);
                if (currentInsCutDelay <= 0)
                    currentInsCutDelay = 0;
            } else if (currentInsCutDelay <= 0) {
                // In the idle half of the cycle, colliders are off and the stop delay counts down;
                // when it runs out, ResetDelays is called.
                TriggeringCollidersState(false);
                currentInsStopDelay -= Time.deltaTime;
                if (currentInsStopDelay <= 0) {
                    ResetDelays();
                }
            }
            if (ifScissorAnim)
                PlayScissorAnimation();

            // x and y follow the finger plus the drag offset. z, the scissor's local z plus the
            // offset, is used as the depth from the camera for ScreenToWorldPoint.
            Vector3 ScreenPoint = new Vector3(mainTouch.position.x + DragPositionOffset.x, mainTouch.position.y + DragPositionOffset.y, transform.localPosition.z + DragPositionOffset.z);
            Vector3 WorldPoint = Camera.main.ScreenToWorldPoint(ScreenPoint);
            RaycastHit hit;
            // The ray starts from the finger position shifted by RaycastScreenOffest and reaches
            // 50 units into the filtered mask. Only a hit on the working tag replaces the
            // fixed-depth point.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mainTouch.position + RaycastScreenOffest), out hit, 50, mask)) {
                if (hit.collider.CompareTag(InstrumentWorkingTag))
                    WorldPoint = hit.point;
            }
            transform.position = WorldPoint;
            yield return null;
        }
    }

    /// <summary>
    /// Clamps only the x and z Euler angles; y passes through unchanged. eulerAngles lie between 0
    /// and 360, so a tilt of -10 reads as 350: with limits -20 and 20, 350 clamps to 20.
    /// </summary>
    public Quaternion ClampRotation(Quaternion rot) {
        Vector3 angles = rot.eulerAngles;
        angles.x = Mathf.Clamp(angles.x, minRotation.x, maxRotation.x);
        angles.z = Mathf.Clamp(angles.z, minRotation.z, maxRotation.z);
        rot = Quaternion.Euler(angles);
        return rot;
    }

    /// <summary>
    /// The two flags pick exactly one of four arrays. At most the first two entries are played, and
    /// the length and null checks allow shorter arrays or empty slots.
    /// </summary>
    public void PlayScissorAnimation() {
        if (dummyHandAnim)
            dummyHandAnim.SetBool(scissorCutHashID, true);
        if (Global.hasPremium) {
            if(Global.hasDoubleAbilityReward) {
                if (premiumBoostedScissorAnimations.Length >= 1 && premiumBoostedScissorAnimations[0])
                    premiumBoostedScissorAnimations[0].Play();
                if (premiumBoostedScissorAnimations.Length >= 2 && premiumBoostedScissorAnimations[1])
                    premiumBoostedScissorAnimations[1].Play();
            } else {
                if (premiumScissorAnimations.Length >= 1 && premiumScissorAnimations[0])
                    premiumScissorAnimations[0].Play();
                if (premiumScissorAnimations.Length >= 2 && premiumScissorAnimations[1])
                    premiumScissorAnimations[1].Play();
            }
        } else {
            if (Global.hasDoubleAbilityReward) {
                if (defaultBoostedScissorAnimations.Length >= 1 && defaultBoostedScissorAnimations[0])
                    defaultBoostedScissorAnimations[0].Play();
                if (defaultBoostedScissorAnimations.Length >= 2 && defaultBoostedScissorAnimations[1])
                    defaultBoostedScissorAnimations[1].Play();
            } else {
                if (defaultScissorAnimations.Length >= 1 && defaultScissorAnimations[0])
                    defaultScissorAnimations[0].Play();
                if (defaultScissorAnimations.Length >= 2 && defaultScissorAnimations[1])
                    defaultScissorAnimations[1].Play();
            }
        }
        // Sound starts only while the instrument is in use and not already playing, so calling
        // this every frame does not restart it. With sound off, it is stopped every frame.
        if (Global.soundOn) {
            if (!source.isPlaying && Using) {
                source.Play();
            }
        } else source.Stop();
    }
    /// <summary>
    /// Reads the same two flags as PlayScissorAnimation in order to stop the set that was started;
    /// if either flag changed in between, a different array would be stopped.
    /// </summary>
    public void StopScissorAnimation() {
        if (dummyHandAnim)
            dummyHandAnim.SetBool(scissorCutHashID, false);
        if (Global.hasPremium) {
            if (Global.hasDoubleAbilityReward) {
                if (premiumBoostedScissorAnimations.Length >= 1 && premiumBoostedScissorAnimations[0])
                    premiumBoostedScissorAnimations[0].Stop();
                if (premiumBoostedScissorAnimations.Length >= 2 && premiumBoostedScissorAnimations[1])
                    premiumBoostedScissorAnimations[1].Stop();
            } else {
                if (premiumScissorAnimations.Length >= 1 && premiumScissorAnimations[0])
                    premiumScissorAnimations[0].Stop();
                if (premiumScissorAnimations.Length >= 2 && premiumScissorAnimations[1])
                    premiumScissorAnimations[1].Stop();
            }
        } else {
            if (Global.hasDoubleAbilityReward) {
                if (defaultBoostedScissorAnimations.Length >= 1 && defaultBoostedScissorAnimations[0])
                    defaultBoostedScissorAnimations[0].Stop();
                if (defaultBoostedScissorAnimations.Length >= 2 && defaultBoostedScissorAnimations[1])
                    defaultBoostedScissorAnimations[1].Stop();
            } else {
                if (defaultScissorAnimations.Length >= 1 && defaultScissorAnimations[0])
                    defaultScissorAnimations[0].Stop();
                if (defaultScissorAnimations.Length >= 2 && defaultScissorAnimations[1])
                    defaultScissorAnimations[1].Stop();
            }
        }
    }

}
