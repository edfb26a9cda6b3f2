/*
 * Switches the player between free hands control and a barber mode, in which a held tool is driven
 * through DummyHands IK. Standing in the trigger with a tool in either hand shows ConversionBtn.
 * Shift then maps the held Instrument to its entry in instruments, picks the matching hand target
 * and pose, and lets ShiftToBarber swap the control panels. SwitchHands moves the tool between
 * hands using the heldInstrument kept from Shift, and calling Shift again in barber mode returns
 * to the hands rig.
 */
using UnityEngine;

public class ControllerConverter : MonoBehaviour
{
    public enum ControllerModes
    {
        HandsControlMode,
        BarberMode,
    }
    
    public ControllerModes curControllerMode;
    public Instrument[] instruments;
    public Instrument curInstrument;
    public ChefController handsController;
    public DummyHands dummyHandController;
    public InstrumentController instrumentController;
    public GameObject ConversionBtn;
    public GameObject Particles;
    public GameObject FPSControlPenal;
    public GameObject BarberControlPenal;
    public GameObject SwitchHandBtn;
    public Animator convertBtnAnim;
    public ReflectionProbe r;

    /// <summary>
    /// The tool picked up in hands mode. SwitchHands reads its shiftControllerIndex, so Shift must
    /// run first.
    /// </summary>
    private Instrument heldInstrument;

    void Start()
    {

    }

    public void Shift()
    {
        Particles.SetActive(false);
        if (curControllerMode == ControllerModes.HandsControlMode)
        {
            if (handsController.curPicked && handsController.curPicked.GetComponent<Instrument>())
            {
                heldInstrument = handsController.curPicked.GetComponent<Instrument>();
                // Each tool has two entries in instruments: the right-hand one at
                // shiftControllerIndex and the left-hand one right after it. An index of 2 uses
                // instruments[2] for the right hand and instruments[3] for the left.
                dummyHandController.RightTarget = instruments[heldInstrument.shiftControllerIndex].IKTarget;
                instrumentController.gameObject.SetActive(true);
                dummyHandController.SetRightHandPose(instruments[heldInstrument.shiftControllerIndex].HoldPoseIndex);
                curInstrument = instruments[heldInstrument.shiftControllerIndex];


                ShiftToBarber();
            }

            // With a tool in each hand this block runs after the right-hand one, so heldInstrument
            // and curInstrument end on the left tool and ShiftToBarber runs twice.
            if (handsController.leftCurPicked && handsController.leftCurPicked.GetComponent<Instrument>())
            {
                heldInstrument = handsController.leftCurPicked.GetComponent<Instrument>();
                dummyHandController.LeftTarget = instruments[heldInstrument.shiftControllerIndex + 1].IKTarget;
                instrumentController.gameObject.SetActive(true);
                dummyHandController.SetLeftHandPose(instruments[heldInstrument.shiftControllerIndex + 1].HoldPoseIndex);
                curInstrument = instruments[heldInstrument.shiftControllerIndex + 1];
                ShiftToBarber();
            }
        }
        else
        {
            // Returning to hands hides the tools (both, when both hands held one), shows the hands
            // rig (the parent of handsController) and clears both IK targets.
            foreach (Instrument instrument in instruments) instrument.gameObject.SetActive(false);
            handsController.transform.parent.gameObject.SetActive(true);
            instrumentController.gameObject.SetActive(false);
            dummyHandController.LeftTarget = null;
            dummyHandController.RightTarget = null;
            FPSControlPenal.SetActive(true);
            BarberControlPenal.SetActive(false);
            SwitchHandBtn.SetActive(false);
            convertBtnAnim.enabled = true;
            curControllerMode = ControllerModes.HandsControlMode;
            // Re-renders the reflection probe once the hands rig is visible again.
            r.RenderProbe();
        }
    }

    /// <summary>
    /// Does not activate instrumentController. Shift does that before calling it, and SwitchHands
    /// calls it while it is already on.
    /// </summary>
    void ShiftToBarber()
    {
        curInstrument.gameObject.SetActive(true);
        handsController.transform.parent.gameObject.SetActive(false);
        FPSControlPenal.SetActive(false);
        BarberControlPenal.SetActive(true);
        SwitchHandBtn.SetActive(true);
        curControllerMode = ControllerModes.BarberMode;
        convertBtnAnim.enabled = false;
    }


    /// <summary>
    /// Moves the tool to the other hand using heldInstrument from the last Shift. A null LeftTarget
    /// means the right hand holds it now.
    /// </summary>
    public void SwitchHands()
    {
        if (dummyHandController.LeftTarget == null)
        {
            dummyHandController.LeftTarget = instruments[heldInstrument.shiftControllerIndex + 1].IKTarget;

            dummyHandController.SetLeftHandPose(instruments[heldInstrument.shiftControllerIndex + 1].HoldPoseIndex);
            // The outgoing tool is hidden before curInstrument is replaced, since ShiftToBarber
            // only shows the new one.
            curInstrument.gameObject.SetActive(false);
            dummyHandController.RightTarget = null;
            curInstrument = instruments[heldInstrument.shiftControllerIndex + 1];
            ShiftToBarber();
        }
        else
        {
            dummyHandController.RightTarget = instruments[heldInstrument.shiftControllerIndex].IKTarget;

            dummyHandController.SetRightHandPose(instruments[heldInstrument.shiftControllerIndex].HoldPoseIndex);
            curInstrument.gameObject.SetActive(false);
            dummyHandController.LeftTarget = null;
            curInstrument = instruments[heldInstrument.shiftControllerIndex];
            ShiftToBarber();
        }
    }

    /// <summary>
    /// The button appears only if the Player enters while holding an Instrument. Picking one up
    /// inside the trigger does not show it until the next entry.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if ((handsController.curPicked && handsController.curPicked.GetComponent<Instrument>())
                || (handsController.leftCurPicked && handsController.leftCurPicked.GetComponent<Instrument>()))
            {
                ConversionBtn.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            ConversionBtn.SetActive(false);
        }
    }

}
