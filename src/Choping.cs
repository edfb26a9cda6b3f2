/*
 * Runs a chopping mode for a first-person chef. The left hand must hold a FruitInfo and the right
 * a Knife; then the view is turned, both hands are driven by IK toward fixed points, gameplay
 * controls are hidden and a slice button appears. Each slice plays tweens, waits their length and
 * asks the fruit for a slice. A watcher ends the mode once the fruit reports zero slices left,
 * drops the fruit and restores the UI. While chopping, the arm is detached from its parent and the
 * two cameras move to that parent; ending puts them back. Start must run first, since it caches
 * the controller, parent and local positions used by later calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Choping : MonoBehaviour
{
    /// <summary>
    /// True between StartChoping and EndChoping; the per-frame IK copy loop runs only while it is
    /// set.
    /// </summary>
    public bool chopping;
    [Space(10)]
    [Header("On Off Objects")]
    public GameObject choppingBtn;
    public GameObject endBtn;
    public GameObject SliceBtn;
    /// <summary>
    /// Hidden for the whole chop and shown again when it ends.
    /// </summary>
    public GameObject[] OnChopControlsOff;
    public GameObject leftCrossHair;
    public GameObject rightCrossHair;
    public GameObject EndActionBtnLevel1;
    public GameObject EndActionBtnLevel5;
    public Transform leftHandPoint;
    public Transform rightHandPoint;

    [Space(10)]
    [Header("Slice Tweens")]

    public TweenPosition slicePositionCont;
    public TweenRotation sliceRotationCont;

    [Space(10)]
    [Header("Choping Hierarchy Elements")]
    public Transform[] Cameras;
    public Transform OrgParent;
    [Space(10)]
    [Header("Internal Use")]
    public FirstPersonController fpsController;
    public ChefController myController;
    public Animator anim;
    public FruitInfo curFruit;

    [Space(10)]
    [Header("Sound")]
    public AudioSource source;
    public AudioClip peelingClip;
    /// <summary>
    /// Handles of the four IK weight lerps, kept so a later start or end can stop them. They run on
    /// myController, so this component's StopAllCoroutines does not reach them.
    /// </summary>
    Coroutine rightHandPLerp;
    Coroutine leftHandPLerp;
    Coroutine rightHandRLerp;
    Coroutine leftHandRLerp;

    /// <summary>
    /// Local positions captured in Start, before any reparenting, and restored by ResetPos.
    /// </summary>
    private Vector3 cam1Pos;
    private Vector3 cam2Pos;
    private Vector3 armPos;


    // Start is called before the first frame update
    void Start()
    {
        myController = GetComponent<ChefController>();
        fpsController = GetComponentInParent<FirstPersonController>();
        anim = GetComponent<Animator>();
        OrgParent = transform.parent;
        endBtn.SetActive(false);
        armPos = transform.localPosition;
        cam1Pos = Cameras[0].localPosition;
        cam2Pos = Cameras[1].localPosition;
    }

    /// <summary>
    /// Process Where The Chopping Is Started
    /// </summary>

    public void StartChopingCall()
    {
        StartCoroutine(StartChoping());
    }

    public IEnumerator StartChoping()
    {
        // Left hand is checked before right. Each failure shows a 3 s warning and exits before any
        // state changes, so nothing needs undoing.
        if (myController.leftCurPicked != null)
        {
            if (myController.leftCurPicked.GetComponent<FruitInfo>())
            {
                curFruit = myController.leftCurPicked.GetComponent<FruitInfo>();
            }
            else
            {
                WarningText.warning.ShowWarning("You Have No Choppable Object In Your Left Hand", 3f);
                yield break;
            }
        }
        else
        {
            WarningText.warning.ShowWarning("Pick Up Something In Your Left Hand To Chop", 3f);
            yield break;
        }

        if (myController.curPicked != null)
        {
            if (myController.curPicked.GetComponent<Knife>())
            {
               
            }
            else
            {
                WarningText.warning.ShowWarning("You Do Not Have Knife In Your Right Hand", 3f);
                yield break;
            }
        }
        else
        {
            WarningText.warning.ShowWarning("Pick Up Knife In Your Right Hand To Chop", 3f);
            yield break;
        }
        
        // Turns the player to yaw -90 and waits half a second before placing the knife IK point.
        fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));
        yield return new WaitForSeconds(0.5f);
        rightHandPoint.position = curFruit.myKnifeIkPoint.position;
        myController.leftStickTarget = leftHandPoint;
        myController.rightStickTarget = rightHandPoint;
        // A chop started soon after the last one ended stops that end's target clear and its lerps
        // back to 0.
        CancelInvoke("NullifyIK");
        if (rightHandPLerp != null)
        {
            myController.StopCoroutine(rightHandPLerp);
            myController.StopCoroutine(leftHandPLerp);
            myController.StopCoroutine(rightHandRLerp);
            myController.StopCoroutine(leftHandRLerp);
        }
        // Lerps both hands toward weight 1, for position and rotation.
        rightHandPLerp = myController.StartCoroutine(myController.LerpRightHandPositionWeight(1, 1, 0.01f));
        leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(1, 1, 0.01f));
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1, 1, 0.01f));
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1, 1, 0.01f));

        chopping = true;
        leftCrossHair.SetActive(false);
        rightCrossHair.SetActive(false);
        curFruit.SliceCounter();
        choppingBtn.SetActive(!chopping);
        endBtn.SetActive(chopping);
        // Clears any update loop, slice process or slice watcher left on this component before
        // fresh ones start.
        StopAllCoroutines();
        StartCoroutine(update());
        StartCoroutine(checkRemaingSlices());

        Invoke("SetChoppingHierarchy", 0.1f);
        SliceBtn.SetActive(true);
        ControlsOnOff(false);
    }
    void ControlsOnOff(bool status)
    {
        for (int i = 0; i < OnChopControlsOff.Length; i++)
        {
            OnChopControlsOff[i].SetActive(status);
        }
    }

    /// <summary>
    /// Reached from the end button or from checkRemaingSlices. Weights lerp to 0 while the IK
    /// targets stay set for 2 s; then NullifyIK clears them, unless a new chop cancels that call.
    /// </summary>
    public void EndChoping()
    {
        Invoke("NullifyIK", 2f);
        myController.StopCoroutine(rightHandPLerp);
        myController.StopCoroutine(leftHandPLerp);
        myController.StopCoroutine(rightHandRLerp);
        myController.StopCoroutine(leftHandRLerp);

        rightHandPLerp = myController.StartCoroutine(myController.LerpRightHandPositionWeight(0, 2, 0.01f));
        leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(0, 2, 0.01f));
        rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(0, 2, 0.01f));
        leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(0, 2, 0.01f));

        chopping = false;
        leftCrossHair.SetActive(true);
        rightCrossHair.SetActive(true);
        choppingBtn.SetActive(!chopping);
        endBtn.SetActive(chopping);
        StopAllCoroutines();

        // Restores the hierarchy before the controls return, which also zeroes the arm's local
        // rotation.
        SetOrignalHierarchy();
        SliceBtn.SetActive(false);
        ControlsOnOff(true);
    }

    void NullifyIK()
    {
        myController.leftStickTarget = null;
        myController.rightStickTarget = null;
    }
    /// <summary>
    /// Copies the hand points into the controller's IK positions each frame. Stops on the first
    /// frame after chopping turns false, or when StopAllCoroutines runs.
    /// </summary>
    IEnumerator update()
    {   
        while (chopping)
        {
            myController.lPos = leftHandPoint.position;
            myController.rPos = rightHandPoint.position;
            yield return null;
        }
    }

    public void Slice()
    {
        //Perform Animation with the same time length of the Tween a/c to Need + Sound
        StartCoroutine(SliceProcess());
    }

    /// <summary>
    /// The slice button stays hidden for the whole cycle, so a second slice cannot overlap the
    /// tweens. Example: with a 0.5 s tween, the slice appears at 0.5 s and the button returns at
    /// 0.75 s.
    /// </summary>
    IEnumerator SliceProcess()
    {
        SliceBtn.SetActive(false);
        
        slicePositionCont.PlayForward();
        sliceRotationCont.PlayForward();
        if(source != null)
        {
            source.PlayOneShot(peelingClip);
        }
        yield return new WaitForSeconds(slicePositionCont.duration);
        curFruit.GenerateSlice();
        slicePositionCont.PlayReverse();
        sliceRotationCont.PlayReverse();
        yield return new WaitForSeconds(0.25f);

        // Re-reads the fruit's knife IK point after the slice is generated.
        rightHandPoint.position = curFruit.myKnifeIkPoint.position;

        SliceBtn.SetActive(true);

    }


    /// <summary>
    /// Reverse of SetOrignalHierarchy: the cameras go under the original parent and the arm goes to
    /// the scene root, with the camera position held.
    /// </summary>
    public void SetChoppingHierarchy()
    {
        fpsController.HoldCameraPosition(true);
        Cameras[0].parent = OrgParent;
        Cameras[1].parent = OrgParent;
        transform.parent = null;
    }

    public void SetOrignalHierarchy()
    {
        transform.parent = OrgParent;
        Cameras[0].parent = transform;
        Cameras[1].parent = transform;
        fpsController.HoldCameraPosition(false);
        transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Polls each frame until the fruit has no slices left, then ends the chop and releases the
    /// fruit from the left hand.
    /// </summary>
    IEnumerator checkRemaingSlices ()
    {
        yield return new WaitUntil(() => curFruit.NumOfSlices == 0);
        EndChoping();
        DropInHandSlice();
        curFruit.LastSliceInclusion();
    }

    /// <summary>
    /// Clears the grab flag and frees the left hand slot, so the controller no longer treats the
    /// fruit as held.
    /// </summary>
    public void DropInHandSlice()
    {
        anim.SetBool("L_Grab", false);
        curFruit.GetComponent<Pickable>().DropMe(1);
        myController.leftHandOccupied = false;
        myController.leftCurPicked = null;
    }

    /// <summary>
    /// Restores the positions cached in Start; rotations are left untouched.
    /// </summary>
    public void ResetPos()
    {
        transform.localPosition = armPos;
        Cameras[0].localPosition = cam1Pos;
        Cameras[1].localPosition = cam2Pos;
      
    }
}
