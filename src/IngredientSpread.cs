/*
 * Starts spreading with whichever hand holds an IngredientToSpread, checking the left hand first,
 * and can stop it again. The coroutine points the controller's stick target at this object's IK
 * transform and waits for a controller coroutine to finish. It then starts the ingredient dropping
 * and enables that transform's Animator. EndSpreading reverses this: it stops pending hand
 * coroutines and stops dropping. It disables both Animators, restarts the hand coroutines toward 0
 * and clears both stick targets.
 */
using System.Collections;
using UnityEngine;

public class IngredientSpread : MonoBehaviour
{
    public Transform LeftIkPos, RightIkPos;

    public IngredientToSpread ingToSprd;
    public ChefController myController;

    /// <summary>
    /// These handles are kept so EndSpreading can stop a hand coroutine that is still running.
    /// </summary>
    Coroutine leftHandPLerp, rightHandPLerp;

    bool spreading;

    void Start()
    {
        myController = GetComponent<ChefController>();
    }

    public void SpreadIngredients()
    {
        StartCoroutine(SpreadProcessing());
    }
    IEnumerator SpreadProcessing()
    {
        // The left hand is checked first, so if both hands hold a spreadable ingredient, only the
        // left one is used.
        if (myController.leftCurPicked != null)
        {
            if (myController.leftCurPicked.GetComponent<IngredientToSpread>())
            {
                ingToSprd = myController.leftCurPicked.GetComponent<IngredientToSpread>();
                myController.leftStickTarget = LeftIkPos;

                leftHandPLerp = myController.StartCoroutine(myController.leftLerpValue(1, 3, 0.01f));
                // The flag is set before waiting, so EndSpreading called during the hand movement
                // is not ignored.
                spreading = true;
                yield return leftHandPLerp;
                ingToSprd.Spread(true);
                LeftIkPos.GetComponent<Animator>().enabled = true;
                yield break;
            }
        }
        if (myController.curPicked != null)
        {
            if (myController.curPicked.GetComponent<IngredientToSpread>())
            {
                ingToSprd = myController.curPicked.GetComponent<IngredientToSpread>();
                myController.rightStickTarget = RightIkPos;

                rightHandPLerp = myController.StartCoroutine(myController.LerpRightHandPositionWeight(1, 3, 0.01f));
                
                spreading = true;
                yield return rightHandPLerp;
                ingToSprd.Spread(true);
                RightIkPos.GetComponent<Animator>().enabled = true;
                yield break;
            }
        }
        // Reached only when neither hand holds an IngredientToSpread.
        WarningText.warning.ShowWarning("Pick Up Any Ingredient First.",2);
    }
    public void EndSpreading()
    {
        // Does nothing unless SpreadProcessing found an ingredient.
        if (!spreading) return;
        if (ingToSprd != null)
        {
            if (leftHandPLerp != null)
            {
                myController.StopCoroutine(leftHandPLerp);
            }
            if (rightHandPLerp != null)
            {
                myController.StopCoroutine(rightHandPLerp);
            }
            spreading = false;
            ingToSprd.Spread(false);
            // Both Animators are disabled whichever hand was spreading.
            RightIkPos.GetComponent<Animator>().enabled = false;
            LeftIkPos.GetComponent<Animator>().enabled = false;

            myController.StartCoroutine(myController.LerpRightHandPositionWeight(0, 3, 0.01f));
            myController.StartCoroutine(myController.leftLerpValue(0, 3, 0.01f));
            myController.leftStickTarget = null;
            myController.rightStickTarget = null;
        }
    }
}
