/*
 * Counts foam applications and, once the count reaches threshold, tags the razor "Pickable" and
 * sets applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoamChecker : MonoBehaviour
{
    public static FoamChecker foam;
    public int FoamCount;
    public int threshold;
    public GameObject razor;
    public bool applied;

    private void Awake()
    {
        if (foam == null)
        {
            foam = this;
        }
    }

    private void Start()
    {
        StartCoroutine(FoamApplied());
    }

    public void IncFoamCount()
    {
        FoamCount += 1;
    }

    IEnumerator FoamApplied()
    {
        // This is checked every frame, so a threshold of zero or less unlocks the razor at the
        // first check.
        yield return new WaitUntil(() => threshold <= FoamCount);
        razor.tag = "Pickable";
        applied = true;
    }
}
