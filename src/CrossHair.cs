/*
 * Drives one hand's crosshair. Each physics step it casts a ray from the camera through the screen
 * centre, with a reach of 2 when looking down steeply and 1.5 otherwise. From the hit's tag and
 * whether that hand is free, it sets the crosshair colour, the label and the pick, lock, burner
 * and fridge buttons. The last hit is kept and handed to button callbacks, which forward it to
 * ChefController, FridgeOpener or BuyPanel. Two instances are used, one per hand, chosen by
 * leftCrosshair.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossHair : MonoBehaviour
{

    /// <summary>
    /// Selects which hand's occupied flag, label and pick call this instance uses.
    /// </summary>
    public bool leftCrosshair;
    public bool handOccupyStatus;
    public LayerMask HittingMask;
    public ChefController controller;
    public Image crossHair;
    public Image PickBtnImg;
    public Color NormalClr;
    public Color PickableClr;
    public Color DropableClr;
    public Button PickBtn;
    public Sprite PickSpr;
    public Sprite DropSpr;
    public GameObject BrnrBtn;
    public GameObject FridgeBtn;
    public GameObject LockBtn;

    [Header("Internal Use")]
    public Camera mainCam;
    public Vector3 screenRaycastPosition;
    public FridgeOpener fridgeOpener;

    [Header("Testing")]
    public Text curAimmingObj;

    private Color  drawRayColor;

    private Ray ray;
    /// <summary>
    /// Last raycast result. Button handlers and getHit read it, so they act on whatever was under
    /// the crosshair at the latest physics step.
    /// </summary>
    private RaycastHit hit;
    string handName;
    public BuyPanel buyPanel;

    // Start is called before the first frame update
    void Start()
    {
        PickBtnImg = PickBtn.GetComponent<Image>();
        drawRayColor = new Color(1, 0.922f, 0.016f, 1);

        if (leftCrosshair)
        {
            // Screen.width / 2 is integer division, so 1920x1080 gives (960, 540) for both the UI
            // position and the ray origin.
            GetComponent<RectTransform>().position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            screenRaycastPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
        else
        {
            GetComponent<RectTransform>().position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            screenRaycastPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }

        if (leftCrosshair)
        {
            handName = "Left Hand";
        }
        else
        {
            handName = "Right Hand";
        }
    }

    private void FixedUpdate()
    {
        // localEulerAngles.x is in 0–360, so pitch 60 gives a reach of 2. Looking up reads as 180
        // to 360 and keeps the short reach. Both crosshairs write the same rightHandRange.
        if (mainCam.transform.localEulerAngles.x > 55 && mainCam.transform.localEulerAngles.x < 180)
        {
            controller.rightHandRange = 2;
        }
        else
        {
            controller.rightHandRange = 1.5f;
        }


        // Only colliders on HittingMask within the current reach count as hits.
        if ((Physics.Raycast(mainCam.ScreenPointToRay(screenRaycastPosition), out hit, controller.rightHandRange, HittingMask)))
        {

            if (leftCrosshair)
            {
                handOccupyStatus = controller.leftHandOccupied;
            }
            else
            {
                handOccupyStatus = controller.rightHandOccupied;
            }

            // A free hand reacts to the Pickable and Locked tags. A Pickable collider named Apron
            // leaves the previous UI state as it was.
            if (!handOccupyStatus)
            {
                switch (hit.collider.tag)
                {
                    case "Pickable":

                        if (hit.collider.name != "Apron")
                        {
                            Debug.Log(hit.collider.name);
                            crossHair.color = PickableClr;
                            drawRayColor = PickableClr;
                            curAimmingObj.text = hit.collider.name;
                            LockBtn.SetActive(false);
                            PickBtn.gameObject.SetActive(true);
                        }
                        break;

                    case "Locked":
                        LockBtn.SetActive(true);
                        PickBtn.gameObject.SetActive(false);
                        // The collider's name is shown as its price.
                        curAimmingObj.text = "Price : " + hit.collider.name;

                        break;

                    default:
                        drawRayColor = new Color(1, 0.922f, 0.016f, 1);
                        crossHair.color = NormalClr;
                        curAimmingObj.text = handName;
                        PickBtn.gameObject.SetActive(false);
                        BrnrBtn.SetActive(false);
                        FridgeBtn.SetActive(false);
                        LockBtn.SetActive(false);
                        break;
                }
            }
            else
            {
                // With the hand occupied, a Dropable hit leaves the UI unchanged and any other tag
                // resets it.
                if (hit.collider.CompareTag("Dropable"))
                {

                }
                else
                {
                    drawRayColor = new Color(1, 0.922f, 0.016f, 1);
                    crossHair.color = NormalClr;
                    curAimmingObj.text = handName;
                    PickBtn.gameObject.SetActive(false);
                    LockBtn.SetActive(false);
                }
            }
        }
        else
        {
            curAimmingObj.text = (hit.collider != null) ? hit.collider.name : handName;
            drawRayColor = new Color(1, 0.922f, 0.016f, 1);
            crossHair.color = NormalClr;
            PickBtn.gameObject.SetActive(false);
            BrnrBtn.SetActive(false);
            FridgeBtn.SetActive(false);
            LockBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Returns a copy of the stored hit, since RaycastHit is a struct.
    /// </summary>
    public RaycastHit getHit()
    {
        return hit;
    }

    /// <summary>
    /// Passes the stored hit to the controller, then sets the button sprite from the right hand's
    /// state: occupied shows PickSpr, empty shows DropSpr.
    /// </summary>
    public void PickBtnCall()
    {
        controller.Pick(hit);
        if (controller.rightHandOccupied)
        {
            PickBtnImg.sprite = PickSpr;
        }
        else
        {
            PickBtnImg.sprite = DropSpr;
        }
    }

    public void DropItem()
    {
        if (controller.rightHandOccupied)
        {
            PickBtnImg.sprite = PickSpr;
        }
        else
        {
            PickBtnImg.sprite = DropSpr;
        }
    }
    /// <summary>
    /// Left-hand counterpart; it updates the same PickBtnImg from the left hand's state.
    /// </summary>
    public void LeftPickBtnCall()
    {
        controller.LeftPick(hit);
        if (controller.leftHandOccupied)
        {
            PickBtnImg.sprite = PickSpr;
        }
        else
        {
            PickBtnImg.sprite = DropSpr;
        }
    }

    public void BrnrBtnCall()
    {
        controller.Hearth(hit,leftCrosshair);
    }

    public void FridgeBtnCall()
    {
        fridgeOpener.OpenOrClose(leftCrosshair,hit);
    }

    /// <summary>
    /// Searches from the hit collider upward, so a child collider still finds the LcokedPickable,
    /// then opens the buy panel for it.
    /// </summary>
    public void LockedItemInteraction()
    {
        buyPanel.cur = hit.collider.GetComponentInParent<LcokedPickable>();
        buyPanel.gameObject.SetActive(true);
        LockBtn.SetActive(false);
    }
}
