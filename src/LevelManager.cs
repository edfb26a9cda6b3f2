/*
 * Runs one level's sequence. On enable it hides the level objects, then starts an opening cut
 * scene that ends when a fade-in finishes. After that it enables the apron point and indicators
 * and refreshes the reflection probe. It then waits for an object to be placed on the apron point
 * and, on level 1 only, for the scissor to be picked. A second coroutine waits for the shared
 * Manager's submit flag, then shows the end panel with a screenshot and reports accuracy, elapsed
 * time and a pass flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    public float levelTime,  TimeOfLevel,OptimalTime, MinimumAccuracy;

    //References
    public Pickable Brush, razor, scissor;
    public GameObject particles;
    public ReflectionProbe reflectionProbe;
    public IndicatorControl indicatorControl;
    public GameObject cutSceneExtraCamera;
    public Sprite TaskStyle;

    [Header("CutScenes Data")]
    public GameObject[] CutSceneObjectsToBeOff;
    public GameObject[] LevelOffObjects;
    public GameObject ApronAdjustingPoint;
    public AccuracyCalculator accuracyChecker;

    /// <summary>
    /// LevelProcessing sets this to false before the fade starts, and CutSceneCompleted sets it
    /// back to true, which lets LevelProcessing continue.
    /// </summary>
    bool Processing = true;

    private void OnEnable()
    {
        for (int i = 0; i < LevelOffObjects.Length; i++)
        {
            LevelOffObjects[i].SetActive(false);
        }
        StartCoroutine(LevelProcessing());
        // LevelCompleteChecking subtracts this from Time.time to get the elapsed time; enabled at
        // 10 s and submitted at 70 s gives 60.
        TimeOfLevel = Time.time;
        Manager.manager.GPTaskStyle.sprite = TaskStyle;
        Manager.manager.LETaskStyle.sprite = TaskStyle;
    }

    IEnumerator LevelProcessing()
    {
        StartCoroutine(LevelCompleteChecking());
        Processing = false;
        // The handler is attached before FadeIn starts so the fade's end reaches it, and
        // CutSceneCompleted detaches itself so it runs once per enable.
        Fade.OnFadedIn += CutSceneCompleted;
        Fade.Do.FadeIn(5f);
        yield return new WaitUntil(() => Processing == true);
        ApronAdjustingPoint.SetActive(true);
        if (indicatorControl)
        {
            indicatorControl.gameObject.SetActive(true);
            indicatorControl.indicatorMgr.gameObject.SetActive(true);
        }

        AdjustingPoint apronPoint = ApronAdjustingPoint.GetComponent<AdjustingPoint>();

        StartCoroutine(Reflection(0.25f));
        yield return new WaitForSeconds(1);

        if (Brush != null)
        {
            // Only the brush can be picked at this point; razor is used only when Brush is set.
            Brush.gameObject.tag = "Pickable";
            razor.gameObject.tag = "Untagged";
        }

        yield return new WaitUntil(() => apronPoint.curObj != null);

        StartCoroutine(Reflection(0.4f));
        // On any level other than 1 the coroutine ends here, so particles appear only on level 1,
        // after the scissor is picked.
        if (Manager.manager.LevelNum != 1)
        {
            yield break;
        }

        yield return new WaitUntil(() => scissor.Picked);

        particles.SetActive(true);
    }
    IEnumerator Reflection(float t)
    {
        yield return new WaitForSeconds(t);
        if (reflectionProbe)
        {
            reflectionProbe.RenderProbe();
        }
    }

    public void CutSceneCompleted()
    {
        Fade.OnFadedIn -= CutSceneCompleted;
        for (int i = 0; i < CutSceneObjectsToBeOff.Length; i++)
        {
            CutSceneObjectsToBeOff[i].SetActive(false);
        }

        Manager.manager.FPSPlayer.SetActive(true);
        Manager.manager.FPSCotrollerPanel.SetActive(true);
        Manager.manager.GameCharacter.SetActive(true);
        Fade.Do.FadeOut(5f);
        Processing = true;
        Debug.Log("Cut Scene is playing");
    }


    public void GetAccuracy()
    {
       StartCoroutine(GetCurrentAccuracy());
    }

    IEnumerator GetCurrentAccuracy()
    {
        StartCoroutine(accuracyChecker.CountAccuracy());
        // CountAccuracy is not awaited here, so Accuracy is read after a fixed two-second wait.
        yield return new WaitForSeconds(2);
        Debug.Log("GetAccuracy() value is : " + accuracyChecker.Accuracy);
        Manager.manager.CheckCurrentAccuracy(accuracyChecker.Accuracy);
    }

    //Level Completed
    public IEnumerator LevelCompleteChecking()
    {
        yield return new WaitUntil(() => Manager.manager.Submited);
        // WaitForSeconds counts scaled time, so with a time scale of zero the next wait would
        // never end.
        Time.timeScale = 1.0f;
        

        yield return new WaitForSeconds(1.5f);

        // The end screenshot is taken before the panel shows, then loaded onto it.
        yield return Manager.manager.StartCoroutine(Manager.manager.TakeScreenshot());
        Manager.manager.StartCoroutine(Manager.manager.LoadScreenShot());
        Manager.manager.LevelEndPanel.SetActive(true);
        MonoSingleton<CallAndroidHelper>.instance.CallAndroid("100", null);
        // Unlike GetCurrentAccuracy, this waits for CountAccuracy to finish before Accuracy is
        // read.
        yield return StartCoroutine(accuracyChecker.CountAccuracy());
        // Accuracy is turned into a fraction, so 85 becomes 0.85, and the level passes when
        // Accuracy is at least MinimumAccuracy.
        Manager.manager.StartCoroutine(Manager.manager.SetLevelEndParameters(accuracyChecker.Accuracy / 100f, Time.time - TimeOfLevel, OptimalTime, TimeOfLevel, accuracyChecker.Accuracy >= MinimumAccuracy));
    }

}
