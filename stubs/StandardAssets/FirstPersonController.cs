// Stand-in for the project's first-person controller (Standard Assets, customised): the two members
// the scripts call. SetRotation turns the player; HoldCameraPosition holds or frees the camera.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public bool cameraHeld;

        public void SetRotation(Quaternion rotation) => transform.rotation = rotation;
        public void HoldCameraPosition(bool hold) => cameraHeld = hold;
    }
}
