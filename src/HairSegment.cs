using UnityEngine;

/// <summary>
/// Per-point data: the spacing kept to the neighbouring point and a link to its generated collider.
/// </summary>
public class HairSegment : MonoBehaviour
{
    public HairCollider hairColliderObject;
    public float distanceFromPeerSegment = 0.5f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
