using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//tutorial popup ui behaviour
public class Tutorial : MonoBehaviour
{
    public Image leftCircle,rightCircle;            //left and right timer to be filled
    public GameObject lArrow,rArrow,Text;           //tutorial left and right arrows and text
    public Transform lCrossHair, rCrossHair;        //left and right hand reach targets

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Pausing scaled time does not stop coroutines that yield null, so the fills below still
        // advance every frame.
        Time.timeScale = 0;     //pause scene until user interacts with tutorial
        //crosshair are behind the popup ui
        lCrossHair.SetAsLastSibling();
        rCrossHair.SetAsLastSibling();
        leftCircle.gameObject.SetActive(true);
        rightCircle.gameObject.SetActive(true);
        // Not awaited, so both fills run in parallel. At equal speed they finish on the same
        // frame.
        StartCoroutine(fillIMage(rightCircle, 0.1f));       //fills right circle clock 
        yield return StartCoroutine(fillIMage(leftCircle, 0.1f));           //fills left circle clock 

        lArrow.SetActive(true);
        rArrow.SetActive(true);
        Text.SetActive(true);
    }

    IEnumerator fillIMage(Image img, float speed)
    {
        // Image clamps fillAmount to 1, so the loop ends: at 0.1 per frame, that takes 10 frames
        // from empty.
        while (img.fillAmount < 1)
        {
            img.fillAmount += speed;
            yield return null;
        }
    }

    //on overiding the tutorial info messages
    public void Tap()
    {
        Time.timeScale = 1;
        //brings crosshair back in front
        lCrossHair.SetSiblingIndex(1);
        rCrossHair.SetSiblingIndex(1);

        //reset
        leftCircle.gameObject.SetActive(false);
        rightCircle.gameObject.SetActive(false);
        gameObject.SetActive(false);

    }

}
