using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// instrment base, use to specify an instrument as a seperate entity that can be scripted to attain instant behavior and can also be eshanced for multiple instrument support
/// </summary>
public abstract class Instrument : MonoBehaviour
{
    public float instrumentCutDelay = 10f;                  //it takes few seconds for the blood to appear when instument is newly picked  
    public float instrumentStopCutDelay = 10f;
    public float currentInsCutDelay;                        //it takes few seconds for the blood to appear when instument is newly picked
    public float currentInsStopDelay;
    public bool Using;                                      //true when player is using it, false then to use colliders
    public int shiftControllerIndex;                        //no use
    private Vector3 startPosition;                          //start position after being picked and dropped
    private Quaternion startRotation;                       //start rotation after being picked and dropped
    public string InstrumentWorkingTag;                     //tag is used to specify where yo utake the input from,
                                                            //eahc instrument has a diffrent tag which is used to raycast specifically followimg that tag
    public Collider[] TriggeringColliders;                  //specific colliders which will be activated while using the intrument
    public Transform IKTarget;                              //target which we use to specify hand position holding the instrument
    public int HoldPoseIndex;                               //for future support, we can cstomize the hand pose accordingly

    /// <summary>
    /// False on the first OnEnable, because Start has not run yet. The first enable therefore skips
    /// the spring-back, since startPosition is not captured until Start.
    /// </summary>
    private bool OnceDone;                                  //used in the reset

    //resetting the instrument after is is dropped by user
    private void OnEnable()
    {
        // Both delays are refilled on every enable, so a re-enabled tool starts with the full
        // countdown.
        currentInsCutDelay = instrumentCutDelay;
        currentInsStopDelay = instrumentStopCutDelay;
        Using = false;
        if (OnceDone == true)
        {
            StartCoroutine(ReachBack(1.0f));
        }

    }
    public AudioSource source;              //instument audio source

    private void Start()
    {
        OnceDone = true;            //reseting the instrument on drop
        // The local pose is captured once, and ReachBack always returns to this pose.
        startPosition = transform.localPosition;                            //keeping track of original position for reseting later
        startRotation = transform.localRotation;                            //keeping track of original rotation for reseting later
        source = GetComponent<AudioSource>();                               //getting instrument audio source
    }

    //controlling the state of colliders of the instrument
    public void TriggeringCollidersState(bool state)
    {
        //seperarting intrument cutting collider and instrument touching collider (cutting foam or hair)
        for (int i = 0; i < TriggeringColliders.Length; i++)
        {
            // A null entry in TriggeringColliders throws here and leaves the later colliders
            // unchanged.
            TriggeringColliders[i].enabled = state;
        }
    }

    //to check whether the user is using it or not, if not then play the relavant idle animation on it
    public abstract void PickedWorking(Touch mainTouch,LayerMask mask);


    //begining re;ax;slerping it back to its original position
    public IEnumerator ReachBack(float backReachTime)
    {
        float elapsedTime = 0f;
        // The loop ends only on an exact match. MoveTowards lands exactly on its target, and the
        // Slerp returns startRotation once elapsedTime reaches 1.
        while (Vector3.Distance(transform.localPosition, startPosition) > 0.0f || Quaternion.Angle(transform.localRotation, startRotation) > 0.0f)
        {
            // The step limit is the elapsed time, so motion speeds up. The first frame moves
            // nothing, and after 0.5 s the tool may move 0.5 units in one frame.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPosition, elapsedTime);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, startRotation, elapsedTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Callers that yield on this coroutine resume only after this extra 2 s wait.
        yield return new WaitForSeconds(2f);
    }

    //reset the delays on picking instrument to delays mentioned
    public void ResetDelays()
    {
        // Called both on release and when the stop delay runs out.
        currentInsCutDelay = instrumentCutDelay;
        currentInsStopDelay = instrumentStopCutDelay;
    }
}

//trimmer instruments is just a derived class from parent instrument base we defined, just has diffrent uses.
//any instrument except hair work has behaviour to touch mesh and cut it for instance.
