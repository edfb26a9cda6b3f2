using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trimmer : Instrument
{
    public float rotationSpeed;             //used to adjust the instrument rottion in aligment with target mesh below instrument
    public float backReachTime;             //used to back reach the instrumennt when for instance is is dropped or set of its mode or energy

    //used to clamp the rotation to max or min on x and z axis ans remove any disynchronization between user finger and the instrument.
    public Vector3 minRotation;
    public Vector3 maxRotation;

    
    public Vector3 DragPositionOffset;       //failsafe to make instrument aligned with finger (offset controlloer)
    public Vector2 RaycastScreenOffset;      //failsafe to aligned picking point of user with instrument (offset controller)
    
    //each instrmument is fetching input from diffrenet layers they are specified from camera out of which collider are looking for specific input
    //used to ensure that raycast works (not detaching the mesh touch)
    public override void PickedWorking(Touch mainTouch, LayerMask mask)
    {
        StartCoroutine(Picked(mainTouch, mask));
    }

    public IEnumerator Picked(Touch mainTouch, LayerMask mask)
    {
        Using = true;       //we set it to true

        // Removes the Camera2 layer from the raycast mask. If no layer has that name, NameToLayer
        // returns -1, and C# masks the shift count, so 1 << -1 clears layer 31 instead.
        mask = mask & ~(1 << LayerMask.NameToLayer("Camera2"));     //camera2 seperation for trimer layer, it intentially avoids to detaching mesh touch
        TriggeringCollidersState(true);

        int id = mainTouch.fingerId;        //touch id is assigned 

        //adjusting sound of the instrument according to the setting that user controls.
            if (Global.soundOn == true && Using)
            {
                source.Play();          //playing the sound of instrument such as hollow,cutting instrument,saw ..
            }
            else
            {
                source.Stop();          //stop the sound otherwise
            }
        while (mainTouch.phase != TouchPhase.Ended && mainTouch.phase != TouchPhase.Canceled)         //taking input from user touch touching instrument
        {
            Global.cut = true;      //as the scissor does, a held stroke is a cut, so the release checks accuracy

            //this is conrtolling loop over instrument particle energy, if it vanish the blood no long comes out
            if (currentInsCutDelay > 0f)                        //if it is above 0, contineously reduce it
            {
                currentInsCutDelay -= Time.deltaTime;
                TriggeringCollidersState(true);
                if (currentInsCutDelay <= 0f)
                {
                    currentInsCutDelay = 0f;
                }
            }
            else if (currentInsCutDelay == 0f)                  //if its 0, stop collider and start reducation of stop delay (really blood is smaller intutively here) 
            {
                TriggeringCollidersState(false);
                currentInsStopDelay -= Time.deltaTime;

                if (currentInsStopDelay <= 0f)                  //if its very less, fully destroy the power
                {
                    ResetDelays();
                }
            }

            // ScreenToWorldPoint reads z as the distance from the camera. A localPosition.z of 3
            // with an offset z of 0.5 places the tool 3.5 units in front of the camera.
            Vector3 touchPosition = new Vector3(mainTouch.position.x + DragPositionOffset.x, mainTouch.position.y + DragPositionOffset.y, transform.localPosition.z + DragPositionOffset.z);
            Vector3 newPosition = Camera.main.ScreenToWorldPoint(touchPosition);           //so that instrument and finger are aligned
            RaycastHit hit;
            // Only layers left in the mask are hit, and only within 50 units.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mainTouch.position + RaycastScreenOffset), out hit, 50, mask))     //raycast from users immidiate touch toward 50 meters toward targe mesh
            {
                // A hit on a differently tagged collider keeps the finger-following point rather
                // than snapping to that surface.
                if (hit.collider.tag.Equals(InstrumentWorkingTag))                          //fetch touch input if only the raycast detected the corresponding target object tag
                {
                    newPosition = hit.point;

                    // rotationSpeed is the maximum degrees per frame, so the turn rate depends on
                    // frame rate: 5 at 60 fps is 300 degrees per second. The forward axis turns
                    // toward the surface normal.
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(hit.normal), rotationSpeed);           //new rotationm calculated by passing to diffrent target mesh location
                }
            }
            // World position is set here, while ReachBack restores localPosition.
            transform.position = newPosition;           //update position of instument

            yield return null;      //check for finger input again,through corourtines, not updates
            // Touch is a struct copy, so it must be re-read after each yield, or its phase would
            // never change. It is found by finger id, which need not be its index.
            mainTouch = System.Array.Find(Input.touches, t => t.fingerId == id);
        }

        //after finger is up. instument is stopped
        ResetDelays();              
        if(Global.cut) Manager.manager.CheckAccuracy();
        source.Stop();             //sound stop
        TriggeringCollidersState(false);         
        Using = false;
        // This coroutine finishes only after ReachBack, including its 2 s wait.
        yield return StartCoroutine(ReachBack(backReachTime));          //back reaching
        
    }

    //trimming rotation control loong
    public Quaternion ClampRotation(Quaternion rot)
    {
        // eulerAngles are in the 0 to 360 range, so the min and max rotations must use that range
        // too. A -10 degree tilt reads as 350.
        Vector3 euler = rot.eulerAngles;
        euler.x = Mathf.Clamp(euler.x, minRotation.x, maxRotation.x);
        euler.z = Mathf.Clamp(euler.z, minRotation.z, maxRotation.z);
        rot = Quaternion.Euler(euler);
        return rot;
    }
}
