using UnityEngine;

/// <summary>
/// A container carried in one hand that Pouring tilts with hand IK and then asks to pour. The IK
/// targets carry the tilt tween; IKElevation and zOffset place them above the aimed point.
/// </summary>
public abstract class Carrier : MonoBehaviour
{
    public bool pouring;
    public Transform RightIkTarget;
    public Transform LeftIkTarget;
    public float IKElevation;
    public float zOffset;

    public abstract void Pour(bool status);
}
