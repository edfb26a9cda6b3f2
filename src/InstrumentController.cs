/*
 * Each frame this class follows one touch and keeps the same finger across frames through touchId.
 * When a touch begins, it raycasts up to 50 units against mask and shows the hit collider's name.
 * A hit on an "Instrument" collider disables camera movement and passes the touch and mask to that
 * Instrument's PickedWorking. A hit on anything else, or a miss, enables camera movement again.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstrumentController : MonoBehaviour
{
    public Instrument[] AllIntruments;
    public Instrument curInstrument;
    public LayerMask mask;
    public RaycastHit info;

    public GameObject CameraInput;
    public CameraMovement camController;
    public Text objectName;

    private Touch mainTouch;
    private int touchId;

    // Start is called before the first frame update
    void Start()
    {   

    }


    private void Update()
    {
        if (Input.touchCount > 0)
        {
            // Cut-off for PC control: once the tracked finger is gone, the first touch is taken.
            int index = System.Array.FindIndex(Input.touches, t => t.fingerId == touchId);
            // FindIndex yields -1 when no current touch has the stored id; for example, with
            // fingers 3 and 5 down and touchId 5, index is 1.
            if (index < 0)
            {
                mainTouch = Input.GetTouch(0);
            }
            else
            {
                mainTouch = Input.GetTouch(index);
            }
            // The id is stored so the next frame picks the same finger even if the touch order
            // changes.
            touchId = mainTouch.fingerId;
            // Only the Began phase is handled, so moves and releases do nothing here.
            switch (mainTouch.phase)
            {
                case TouchPhase.Began:
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(mainTouch.position), out info, 50f, mask))
                    {
                        objectName.text = info.collider.name;

                        if (info.collider.CompareTag("Instrument"))
                        {
                            // Camera movement is turned off so this touch does not also drive the
                            // camera.
                            camController.enabled = false;
                            // GetComponentInParent searches the collider's own object and its
                            // ancestors, so the collider can sit on a child of the instrument.
                            if (info.collider.GetComponentInParent<Instrument>())
                            {
                                curInstrument = info.collider.GetComponentInParent<Instrument>();
                            }
                            else
                            {
                                Debug.Log("Instrument is not properly configured");
                            }

                            // A touch on an instrument that is already Using does not start
                            // PickedWorking again.
                            if (!curInstrument.Using)
                            {
                                curInstrument.PickedWorking(mainTouch, mask);
                            }
                        }
                        else
                        {
                            camController.enabled = true;
                        }
                    }
                    else
                    {
                        camController.enabled = true;
                        // "none" is shown when nothing on the mask layers lies within 50 units of
                        // the touch ray.
                        objectName.text = "none";
                    }
                    break;
            }
        }
    }
}
