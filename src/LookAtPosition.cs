using UnityEngine;

public class LookAtPosition : MonoBehaviour
{
    public Transform target;
    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Runs each IK pass; the Animator layer needs IK Pass enabled.
    /// </summary>
    void OnAnimatorIK(int layerIndex)
    {
        anim.SetLookAtPosition(target.position);
        // Full overall and head weight, no body turn.
        anim.SetLookAtWeight(1, 0, 1);
    }
}
