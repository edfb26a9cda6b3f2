/*
 * Groups camera settings for distance, axis limits, speeds and damping, all starting at zero;
 * being Serializable lets Unity save and edit it as a component field.
 */
using UnityEngine;

[System.Serializable]
public class CameraProperties
{
    public float distance = 0;
    public float xMin = 0;
    public float xMax = 0;
    public float yMin = 0;
    public float yMax = 0;
    public float xSpeed = 0;
    public float ySpeed = 0;
    public float xDampening = 0;
    public float disDamping = 0;
}
