/*
 * Toggles a burner when a collider tagged PickingHand enters its trigger, but only while
 * goingToTurn is set and no turn is already running. It flips State, fires the matching event at
 * once, and rotates the burner in local space. Fire and the flags change only after the rotation
 * ends. Because goingToTurn is cleared after each turn, something else must set it again before
 * the next toggle.
 */
using UnityEngine;
using UnityEngine.Events;

public class HearthBurner : MonoBehaviour
{
    public bool State;
    public bool goingToTurn;
    public Transform IkPos,leftIkPos;
    public GameObject Fire;

    [Header("Internal")] public bool Processing;
    public UnityEvent OnBurnerON,OnBurnerOff;

    void Start()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("PickingHand"))
        {
            // Processing blocks a second toggle while a turn coroutine is still rotating the
            // burner.
            if (!Processing && goingToTurn)
            {
                Processing = true;
                ChefController _ChefController = collider.GetComponentInParent<ChefController>();
                _ChefController.brunerGrabed = true;

                if (State)
                {
                    State = false;
                    StartCoroutine(BurnerTurn(new Vector3(0, -180, 0), 90));
                    if(OnBurnerOff!=null)
                    {
                        OnBurnerOff.Invoke();
                    }
                }
                else
                {
                    State = true;
                    StartCoroutine(BurnerTurn(new Vector3(90, -180, 0) , 90));
                    if(OnBurnerON!=null)
                    {
                        OnBurnerON.Invoke();
                    }
                }
            }
        }
    }

    System.Collections.IEnumerator BurnerTurn(Vector3 targetRotation ,float speed)
    {
        Quaternion targetQuaternion = Quaternion.Euler(targetRotation);

        // RotateTowards moves at most speed times deltaTime degrees per frame. At 90 and
        // 0.02-second frames that is 1.8 degrees, so a 90-degree turn takes about one second.
        while (!GeneralMethods.CompareRotation(transform.localRotation, targetQuaternion, 0.1f))
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, targetQuaternion, speed * Time.deltaTime);
            yield return null;
        }

        // Fire only shows the new State once the turn has finished.
        Fire.SetActive(State);
        goingToTurn = false;
        Processing = false;
    }
}
