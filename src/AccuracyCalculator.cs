/*
 * Scores a hair-cutting result. One list holds hairs to be removed and the other holds hairs to be
 * styled. CountAccuracy turns the share of removed hairs and of visible styled hairs into two
 * weighted parts and sums them into Accuracy. The two Calculate methods refresh the counters
 * first, and both parts drop to zero if either one falls under 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class AccuracyCalculator
{
    [Header("Accuracy Info")]
    public float TotalRemovingHairWeightage;
    public float TotalStylingHairWeightage;
    public float Accuracy;

    public int totalRemovingHairsCount = 0;
    public int totalStylingHairsCount = 0;

    public List<GameObject> RemovingHairs;
    public List<GameObject> StylingHaris;

    public int RemovedHairCount = 0;
    public int StylingHairCount = 0;

    private void Start()
    {
        totalRemovingHairsCount = RemovingHairs.Count;
        totalStylingHairsCount = StylingHaris.Count;
    }

    /// <summary>
    /// An iterator, so it only advances when run as a coroutine on some MonoBehaviour, and Accuracy
    /// is set one second after it starts. Example: weights of 50 and 50, with 24 of 30 hairs
    /// removed and 10 of 20 styled, give 40 + 25 = 65.
    /// </summary>
    public IEnumerator CountAccuracy()
    {
        CalculateRemovedHairCount();
        CalculateStylingHairCount();
        yield return new WaitForSeconds(1f);

        // An empty list scores its full weight, and the under-5 checks below skip it.
        float removingProgress = TotalRemovingHairWeightage;

        if (RemovingHairs.Count > 0)
        {
            removingProgress = ((float) RemovedHairCount / (float) RemovingHairs.Count) * TotalRemovingHairWeightage;
        }

        float stylingProgress = TotalStylingHairWeightage;

        if (StylingHaris.Count > 0)
        {
            stylingProgress = ((float) StylingHairCount / (float) StylingHaris.Count) * TotalStylingHairWeightage;
        }

        Debug.Log(removingProgress + "          " + stylingProgress);
        
        if(removingProgress < 5f && RemovingHairs.Count > 0f)
        {
            removingProgress = 0;
            stylingProgress = 0;
            Debug.Log("First If Statement");
        }
 
        if (stylingProgress < 5f && StylingHaris.Count > 0f)
        {
            removingProgress = 0;
            stylingProgress = 0;
            Debug.Log("Second If Statement");
        }

        totalRemovingHairsCount = RemovingHairs.Count;
        totalStylingHairsCount = StylingHaris.Count;
        Accuracy = removingProgress + stylingProgress;
        Debug.Log("Accuracy value is :" + Accuracy);
    }

    public void CalculateRemovedHairCount()
    {
        RemovedHairCount = 0;

        for (int i = 0; i < RemovingHairs.Count; i++)
        {
            // A hair counts as removed once its GameObject is inactive.
            if (RemovingHairs[i].activeSelf == false)
            {
                RemovedHairCount++;
            }
        }
    }

    public void CalculateStylingHairCount()
    {
        StylingHairCount = 0;

        for (int i = 0; i < StylingHaris.Count; i++)
        {
            // Each styling hair needs a MeshRenderer, and a hair counts only if both the object
            // and its renderer are on.
            if (StylingHaris[i].activeSelf && StylingHaris[i].GetComponent<MeshRenderer>().enabled)
            {
                StylingHairCount++;
            }
        }
    }
}
