/*
 * Breaks eggs held in either hand. BreakEgg fires hand animation triggers, and the per-hand
 * processes reach that hand toward the point its crosshair last hit. The yolk methods spawn a yolk
 * and swap the egg for its shells; marking the egg broken is one way the reach process ends and
 * lowers the IK weight again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EggBreak : Chef
{
    public GameObject YolkPrefab;
    public Transform EggBreakingPosition;
    public CrossHair leftCrossHair;
    public CrossHair rightCrossHair;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void BreakEgg()
    {
        // The right hand is checked first. When it holds an egg, the left trigger also fires if
        // the left hand holds one, broken or not; the else branch mirrors this when only the left
        // hand holds an egg.
        if(myController.curPicked != null && myController.curPicked.GetComponent<EggBrokenShellReplace>())
        {
            if (!myController.curPicked.GetComponent<EggBrokenShellReplace>().broken)
            {
                anim.SetTrigger("R_BreakEgg");
            }
            if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<EggBrokenShellReplace>())
            {
                anim.SetTrigger("L_BreakEgg");
            }
        }
        else if(myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<EggBrokenShellReplace>())
        {
            if (!myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().broken)
            {
                anim.SetTrigger("L_BreakEgg");
            }
            if (myController.curPicked != null && myController.curPicked.GetComponent<EggBrokenShellReplace>())
            {
                anim.SetTrigger("R_BreakEgg");
            }
        }
    }

    public void RightHandEggBreaking()
    {
        StartCoroutine(RightHandEggBreakingProcess());
    }

    IEnumerator RightHandEggBreakingProcess()
    {
        RaycastHit hit = rightCrossHair.getHit();

        // The target sits 0.1 above the hit point, so a hit at y 1.0 gives y 1.1.
        myController.rPos = hit.point + Vector3.up * 0.1f;
        RightHandPositionIK(1, 3);
        // Also ends when the hand no longer holds an egg, so the IK still goes back to 0.
        yield return new WaitUntil(() => !myController.curPicked || !myController.curPicked.GetComponent<EggBrokenShellReplace>() || myController.curPicked.GetComponent<EggBrokenShellReplace>().broken);
        RightHandPositionIK(0, 3);
    }

    public void LeftHandEggBreaking()
    {
        StartCoroutine(LeftHandEggBreakingProcess());
    }

    IEnumerator LeftHandEggBreakingProcess()
    {
        RaycastHit hit = leftCrossHair.getHit();

        myController.lPos = hit.point + Vector3.up * 0.1f;
        LeftHandPositionIK(1, 3); yield return new WaitUntil(() => !myController.leftCurPicked || !myController.leftCurPicked.GetComponent<EggBrokenShellReplace>() || myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().broken);
        LeftHandPositionIK(0, 3);
    }

    public void GenerateYolkFromRightHand()
    {
        // Spawns the yolk at the egg's position. Replace then marks the egg broken, which releases
        // the wait in RightHandEggBreakingProcess.
        Instantiate(YolkPrefab, myController.curPicked.transform.position, Quaternion.identity);
        myController.curPicked.GetComponent<EggBrokenShellReplace>().Replace();
    }

    public void GenerateYolkFromLeftHand()
    {
        // Left-hand counterpart; releases LeftHandEggBreakingProcess the same way.
        Instantiate(YolkPrefab, myController.leftCurPicked.transform.position, Quaternion.identity);
        myController.leftCurPicked.GetComponent<EggBrokenShellReplace>().Replace();
    }
}
