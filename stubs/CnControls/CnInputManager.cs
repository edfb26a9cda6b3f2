// Stand-in for CN Controls' input manager: its virtual joystick and touchpad axes are the host's
// input axes.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}
