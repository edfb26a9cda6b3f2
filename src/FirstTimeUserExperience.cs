/*
 * Runs the first-play tutorial as one coroutine started from Start. Each step shows a hint, waits
 * for player input or a game state, fires a UnityEvent and moves on. The steps are: joystick push,
 * touchpad swipe, the triggerOnce flags of actions[0] and actions[1], dropping the apron on its
 * adjusting point, actions[2], picking a scissor, entering barber mode and the first cut. The
 * apron and scissors only become pickable, and the adjusting point droppable, when their step
 * arrives, because their tags are switched on then. A highlighted UI element is raised to the
 * front as the last sibling and later returned to the index saved in prevChild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FirstTimeUserExperience : MonoBehaviour
{
    public OnTriggerEnterAction[] actions;
    public GameObject joyStick;
    public GameObject tapIcon;
    public GameObject touchPad;
    public GameObject focusImg;
    public GameObject cuttingToolTapIcon;
    public GameObject appronAdjustingPoint;

    public GameObject showMirrorButton;
    public GameObject hideMirrorButton;

    public CrossHair crosshair;
    public Pickable apron;
    public Pickable scissor;
    public Pickable scissorPremium;
    public AdjustingPoint apronAjustingPoint;

    public ControllerConverter controllerConverter;
    public LevelManager thisLevelManager;
    public GameObject[] objectsToOff;

    public GameObject joystickInstruction;
    public GameObject touchPadInstruction;
    public GameObject crossAirPickInstruction;
    public GameObject crossAirDropInstruction;
    public GameObject timerClockInstruction;

    public GameObject showMirrorInstruction;
    public GameObject hideMirrorInstruction;

    public UnityEvent OnJoystickMoved;
    public UnityEvent OnMirrorShowedClicked;
    public UnityEvent OnTouchpadSwiped;
    public UnityEvent OnAppronPicked;
    public UnityEvent OnAppronDroped;
    public UnityEvent OnScissorPicked;
    public UnityEvent OnCuttingModeStarted;
    public UnityEvent OnFirstCut;
    public UnityEvent OnDoneButtonClicked;

    /// <summary>
    /// Sibling index of the element currently raised. It is reused for the joystick and later the
    /// crosshair, so only one of them is raised at a time.
    /// </summary>
    int prevChild;

    /// <summary>
    /// Hides every listed object before the tutorial coroutine starts.
    /// </summary>
    void OffObjects()
    {
        for (int i = 0; i < objectsToOff.Length; i++)
        {
            objectsToOff[i].SetActive(false);
        }
    }


    void Start()
    {
        joystickInstruction.GetComponent<Text>().text = "移动操纵杆，让玩家移动!";
        // Passes the child name and text to a shared helper to fill in the touchpad hint.
        FindchildWithCondition.Instance.SetText(touchPadInstruction.transform, "JoystickInstruction (2)", "滑动相机运动!\n向绿色指示方向滑动");
        timerClockInstruction.GetComponent<Text>().text = "在规定时间内完成任务!";

        //remove pickable tag from apron
        apron.tag = "Untagged";
        // The adjusting point stays untagged until the apron-drop step sets it to Dropable.
        appronAdjustingPoint.tag = "Untagged";

        OffObjects();
        StartCoroutine(FTUEProcessing());
    }

    IEnumerator FTUEProcessing()
    {
        focusImg.SetActive(true);
        //joystick process-----------------
        prevChild = joyStick.transform.GetSiblingIndex();
        joyStick.transform.SetAsLastSibling();
        joystickInstruction.SetActive(true);
        touchPad.SetActive(false);
        // A push in any direction advances the step.
        yield return new WaitUntil(() => CnControls.CnInputManager.GetAxis("Vertical") != 0f || CnControls.CnInputManager.GetAxis("Horizontal") != 0f);
        OnJoystickMoved.Invoke();

        joystickInstruction.SetActive(false);
        focusImg.SetActive(false);

        // Short pause before the touchpad step begins.
        yield return new WaitForSeconds(1);

        //touchpad process-----------------
        touchPad.SetActive(true);
        joyStick.transform.SetSiblingIndex(prevChild);
        actions[0].gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        tapIcon.SetActive(true);
        touchPadInstruction.SetActive(true);
        // As with the joystick, a swipe in any direction ends this wait.
        yield return new WaitUntil(() => CnControls.CnInputManager.GetAxis("TouchPad1") != 0f || CnControls.CnInputManager.GetAxis("TouchPad2") != 0f);
        OnTouchpadSwiped.Invoke();

        tapIcon.SetActive(false);
        touchPadInstruction.SetActive(false);

        // The apron becomes pickable only after the swipe, and the coroutine then waits for
        // actions[0] to report its trigger.
        apron.tag = "Pickable";
        yield return new WaitUntil(() => actions[0].triggerOnce);

        //Apron drop process-----------------
        actions[0].gameObject.SetActive(false);
        actions[1].gameObject.SetActive(true);

        yield return new WaitUntil(() => actions[1].triggerOnce);

        //Apron world mode
        appronAdjustingPoint.tag = "Dropable";
        
        joyStick.SetActive(false);
        tapIcon.SetActive(true);

        actions[1].gameObject.SetActive(false);
        tapIcon.SetActive(false);

        prevChild = crosshair.transform.GetSiblingIndex();
        crosshair.transform.SetAsLastSibling();
        crossAirDropInstruction.SetActive(true);

        // The drop counts as done once the apron is no longer held and the adjusting point has
        // recorded an object.
        yield return new WaitUntil(() => !apron.Picked && apronAjustingPoint.curObj != null);
        OnAppronDroped.Invoke();

        yield return new WaitForSeconds(1);


        crossAirDropInstruction.SetActive(false);
        crosshair.transform.SetSiblingIndex(prevChild);
        focusImg.SetActive(false);
        joyStick.SetActive(true);
        touchPad.SetActive(true);
        actions[2].gameObject.SetActive(true);

        yield return new WaitUntil(() => actions[2].triggerOnce);

        //Scissor grab process--
        scissor.tag = "Pickable";
        scissorPremium.tag = "Pickable";

        joyStick.SetActive(false);
        actions[2].gameObject.SetActive(false);

        if (Global.hasPremium)
        {
            yield return new WaitUntil(() => scissorPremium.Picked);
        }
        else
        {
            yield return new WaitUntil(() => scissor.Picked);
        }
        OnScissorPicked.Invoke();

        //Cutting process
        joyStick.SetActive(true);
        touchPad.SetActive(true);
        tapIcon.SetActive(false);


        // Polled every frame until the controller switches to barber mode.
        yield return new WaitUntil(() => controllerConverter.curControllerMode == ControllerConverter.ControllerModes.BarberMode);

        OnCuttingModeStarted.Invoke();

        cuttingToolTapIcon.SetActive(true);

       // Global.cut is set outside this class; the first cut ends this wait.
       yield return new WaitUntil(() => Global.cut == true);
       OnFirstCut.Invoke();

        // The hint stays up for 3.5 s after the first cut. The styles dialogue then opens, and 5.5
        // s later the timer hint appears.
        yield return new WaitForSeconds(3.5f);
        cuttingToolTapIcon.SetActive(false);
       Manager.manager.StylesDialogue();

       yield return new WaitForSeconds(5.5f);
       timerClockInstruction.SetActive(true);
    }

    /// <summary>
    /// Not tied to the coroutine's steps, so the event fires whenever this is called.
    /// </summary>
    public void FireDoneButtonClickedEvent()
    {
        OnDoneButtonClicked.Invoke();
    }

}
