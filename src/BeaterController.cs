/*
 * Starts or stops beaters held in either hand of myController, using the IK helpers inherited from
 * Chef. Starting a beater points that hand's IK position at the crosshair's hit point and tweens
 * its weight to 1 at speed 3. Stopping tweens the weight to 0 at speed 5. Each hand is checked on
 * its own, so beaters in both hands run or stop together.
 */
using UnityEngine;

public class BeaterController : Chef {

    public CrossHair leftCrossHair, rightCrossHair;

	// Use this for initialization
	void Start () 
    {

    }

    public void RunBeater(bool status)
    {
        // true starts the beaters and false stops them.
        if (status)
        {
            // GetComponent returns null when the held object has no Beater, so only beaters pass
            // this check.
            if (myController.curPicked != null && myController.curPicked.GetComponent<Beater>())
            {
                myController.curPicked.GetComponent<Beater>().RunBeater();
                // The right crosshair's hit point becomes the right hand's IK position.
                RaycastHit hit = rightCrossHair.getHit();
                myController.rPos = hit.point;
                RightHandPositionIK(1, 3);
                // The same animator flag serves both hands, so with two beaters it is simply set
                // twice.
                anim.SetBool("BeaterRunning", true);
            }
            if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Beater>())
            {
                myController.leftCurPicked.GetComponent<Beater>().RunBeater();
                RaycastHit hit = leftCrossHair.getHit();
                myController.lPos = hit.point;
                LeftHandPositionIK(1, 3);
                anim.SetBool("BeaterRunning", true);
            }
        }
        else
        {
            if (myController.curPicked != null && myController.curPicked.GetComponent<Beater>())
            {
                myController.curPicked.GetComponent<Beater>().StopBeater();
                // Lowering uses speed 5 here, while raising uses 3.
                RightHandPositionIK(0, 5);
                anim.SetBool("BeaterRunning", false);
            }
            if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Beater>())
            {
                myController.leftCurPicked.GetComponent<Beater>().StopBeater();
                LeftHandPositionIK(0, 5);
                anim.SetBool("BeaterRunning", false);
            }
        }


    }
}
