// Stand-in for the project's first-person controller (Standard Assets, customised): the two members
// the scripts call, and the controller's own work each frame, unless the camera is held. It reads
// CN Controls' input as the scripts do: a TouchPad1 drag turns the player about Y and a TouchPad2
// drag pitches its child camera (dragging up looks up, within ±80°), both 0.2° a pixel; the
// Horizontal/Vertical joystick walks on the ground in the facing direction at 2 m/s.
// SetRotation turns the player; HoldCameraPosition holds or frees the camera.
using CnControls;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public bool cameraHeld;
        Camera view;
        float pitch;

        public void SetRotation(Quaternion rotation) => transform.rotation = rotation;
        public void HoldCameraPosition(bool hold) => cameraHeld = hold;

        void Start() => view = GetComponentInChildren<Camera>(true);

        void Update()
        {
            if (cameraHeld) return;
            transform.Rotate(new Vector3(0, 0.2f * CnInputManager.GetAxis("TouchPad1"), 0));
            pitch = Mathf.Clamp(pitch - 0.2f * CnInputManager.GetAxis("TouchPad2"), -80, 80);
            view.transform.localEulerAngles = new Vector3(pitch, 0, 0);
            Vector3 walk = transform.forward * CnInputManager.GetAxis("Vertical") + transform.right * CnInputManager.GetAxis("Horizontal");
            transform.position += walk * (2 * Time.deltaTime);
        }
    }
}
