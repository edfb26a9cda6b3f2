/*
 * Builds a smoothed curve through a strand's points with a Catmull-Rom spline whose knot spacing
 * comes from GetT, writes the samples into newPoints, and draws them as gizmo spheres. The two
 * builders differ only in their input: Transform positions from splinePoints or raw vectors from
 * vectorPoints. Each run that passes its guard overwrites catmulPointLength and clears newPoints
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairSpline : MonoBehaviour
{
    public bool enableGeneric;
    public bool enableVector3Points;
    public List<Transform> splinePoints;
    public int catmulPointLength = 4;
    public List<Vector3> vectorPoints = new List<Vector3>();
    public List<Vector3> newPoints = new List<Vector3>();
    /// <summary>
    /// Divides each knot interval into steps, so the default of 10 gives about ten samples per
    /// span.
    /// </summary>
    public float amountOfPoints = 10;
    public float alpha = 0.5f;
    public float beta = 0.5f;
    public bool isDrawCircles = true;
    [Space(20)]
    public float circleRadius = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void ResetSpline()
    {
    }
    public void CatmulRomGeneric()
    {
        if (splinePoints == null)
            return;

        float ti = 0f;
        catmulPointLength = splinePoints.Count;
        newPoints.Clear();
        // Each window of four consecutive points yields samples only between its middle two, so n
        // points give n−3 spans, and fewer than four points give no output.
        for (int i = 0; i < catmulPointLength - 3; i++)
        {
            Vector3 p0 = splinePoints[i].position;
            Vector3 p1 = splinePoints[i + 1].position;
            Vector3 p2 = splinePoints[i + 2].position;
            Vector3 p3 = splinePoints[i + 3].position;

            // ti stays 0, so the knots of each window restart at t0 = 0.
            float t0 = 0f;
            float t1 = GetT(ti, splinePoints[i].transform.position, splinePoints[i + 1].transform.position);
            float t2 = GetT(t1, splinePoints[i + 1].transform.position, splinePoints[i + 2].transform.position);
            float t3 = GetT(t2, splinePoints[i + 2].transform.position, splinePoints[i + 3].transform.position);

            // Sampling starts at t1, where the curve equals p1, and stops before t2, so p2 first
            // appears as the start of the next window, and the end point of the final span is not
            // emitted.
            for (float t = t1; t < t2; t += ((t2 - t1) / amountOfPoints))
            {
                // Three levels of linear blends: each A interpolates an input pair over its knot
                // interval, each B blends two A values over two intervals, and C is the curve
                // point.
                Vector3 A1 = (t1 - t) / (t1 - t0) * p0 + (t - t0) / (t1 - t0) * p1;
                Vector3 A2 = (t2 - t) / (t2 - t1) * p1 + (t - t1) / (t2 - t1) * p2;
                Vector3 A3 = (t3 - t) / (t3 - t2) * p2 + (t - t2) / (t3 - t2) * p3;

                Vector3 B1 = (t2 - t) / (t2 - t0) * A1 + (t - t0) / (t2 - t0) * A2;
                Vector3 B2 = (t3 - t) / (t3 - t1) * A2 + (t - t1) / (t3 - t1) * A3;

                Vector3 C = (t2 - t) / (t2 - t1) * B1 + (t - t1) / (t2 - t1) * B2;

                newPoints.Add(C);
            }
        }
    }

    public void CatmulRomGenericVector3Based()
    {
        // A guard of three still lets exactly three points through, but the loop needs four, so
        // that case leaves newPoints empty.
        if (vectorPoints.Count < 3)
            return;
        float ti = 0f;
        catmulPointLength = vectorPoints.Count;
        newPoints.Clear();
        for (int i = 0; i < catmulPointLength - 3; i++)
        {
            Vector3 p0 = vectorPoints[i];
            Vector3 p1 = vectorPoints[i + 1];
            Vector3 p2 = vectorPoints[i + 2];
            Vector3 p3 = vectorPoints[i + 3];

            float t0 = 0f;
            float t1 = GetT(ti, vectorPoints[i], vectorPoints[i + 1]);
            float t2 = GetT(t1, vectorPoints[i + 1], vectorPoints[i + 2]);
            float t3 = GetT(t2, vectorPoints[i + 2], vectorPoints[i + 3]);

            for (float t = t1; t < t2; t += ((t2 - t1) / amountOfPoints))
            {
                Vector3 A1 = (t1 - t) / (t1 - t0) * p0 + (t - t0) / (t1 - t0) * p1;
                Vector3 A2 = (t2 - t) / (t2 - t1) * p1 + (t - t1) / (t2 - t1) * p2;
                Vector3 A3 = (t3 - t) / (t3 - t2) * p2 + (t - t2) / (t3 - t2) * p3;

                Vector3 B1 = (t2 - t) / (t2 - t0) * A1 + (t - t0) / (t2 - t0) * A2;
                Vector3 B2 = (t3 - t) / (t3 - t1) * A2 + (t - t1) / (t3 - t1) * A3;

                Vector3 C = (t2 - t) / (t2 - t1) * B1 + (t - t1) / (t2 - t1) * B2;

                newPoints.Add(C);
            }
        }
    }

    /// <summary>
    /// Knot step: the squared distance raised to beta and then to alpha, added to t. With both at
    /// 0.5 this is the square root of the distance, so points 4 apart give t + 2.
    /// </summary>
    float GetT(float t, Vector3 p0, Vector3 p1)
    {
        float a = Mathf.Pow((p1.x - p0.x), 2.0f) + Mathf.Pow((p1.y - p0.y), 2.0f) + Mathf.Pow((p1.z - p0.z), 2.0f);
        float b = Mathf.Pow(a, beta);
        return (Mathf.Pow(b, alpha)) + t;

    }
    /// <summary>
    /// Spheres are drawn at each sample's x and y, with z forced to 0.
    /// </summary>
    void OnDrawGizmos()
    {
        if (isDrawCircles == true)
        {
            Gizmos.color = Color.red;
            Vector2 newVectorPoint;
            foreach (Vector3 v in newPoints)
            {
                newVectorPoint = v;
                Vector3 v3 = new Vector3(newVectorPoint.x, newVectorPoint.y, 0);
                Gizmos.DrawSphere(v3, circleRadius);
            }
        }
    }
}
