/*
 * Holds one hair strand as a list of point transforms plus a LineRenderer. Awake spawns the
 * renderer from its prefab, takes the sibling HairSpline, records the starting length and selects
 * the last point. Fill is run from the inspector context menu and rebuilds the list as hairLength
 * prefab children.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hair : MonoBehaviour
{
    [Tooltip("!... Prefabs ... !")]
    [Space(10)]
    public Transform HairPrefab;
    public LineRenderer lineRendererPrefab;
    [Space(20)]
    [Tooltip("!... Variables ... !")]
    [Space(10)]
    public int hairLength;
    [HideInInspector]
    public int hairOriginalLength;

    [Space(10)]
    public LineRenderer lineRenderer;
    public int selectedHairpoint;
    public List<Transform> hairPoints;
    [HideInInspector]
    public HairSpline hairSpline;


    public void Awake()
    {
        lineRenderer = Instantiate(lineRendererPrefab).GetComponent<LineRenderer>();
        hairSpline = this.GetComponent<HairSpline>();
        hairOriginalLength = hairLength;
        // The index of the last point: a hairLength of 5 selects 4, and a hairLength of 0 gives
        // -1.
        selectedHairpoint = hairLength - 1;
    }

    //Quick Fill for hairSegments. Inspector > Right-click "Fill" > Fill
    [ContextMenu("Fill ")]
    public void Fill()
    {
        if (hairPoints == null)
        {
            hairPoints = new List<Transform>();

        }

        // remove existing points.
        var t = this.transform.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren also returns nested transforms, so every descendant is destroyed
        // and only the root is skipped.
        for (int i = 0; i < t.Length; i++)
        {
            if (t[i].transform != this.transform)
            {
                DestroyImmediate(t[i].gameObject);
            }
        }

        t = null;
        hairPoints.Clear();
        for (int i = 0; i < hairLength; i++)
        {
            GameObject go = Instantiate(HairPrefab.gameObject);
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;

            hairPoints.Add(go.transform);

            go.name = i + "+";
        }
    }

}
