/*
 * Simulates 2D strands of hair as chains of point Transforms kept a set spacing apart, edited with
 * the mouse in one of several modes and redrawn every frame through each strand's line renderer.
 * Start builds a kinematic box collider under most points and links it to that point's
 * HairSegment, so a raycast hit leads back to the strand and point index. The public underscore
 * methods switch the static mode and the dryer flag. Update reads the mouse, moves the selected or
 * cut points, re-spaces every strand around them and copies the positions into the renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairDemo : MonoBehaviour
{
    /// <summary>
    /// Each Hair supplies the point list, spline and line renderer, plus the selection and length
    /// indices that Update both reads and writes.
    /// </summary>
    public List<Hair> hairObjects;
    /// <summary>
    /// Spacing that Start gives every HairSegment and that AlignHairs stacks points by; growth also
    /// uses it as the minimum spacing.
    /// </summary>
    public float defaultSegmentDistance;
    public float currentSegmentDistance;
    public bool enableCatmulRom = true;
    public bool enableSphereRenderers;
    public Transform collisionSphere;
    Camera mainCamera;
    public List<BoxCollider> boxCollidersList;
    List<Rigidbody> rigidBodyList;
    public float editSegmentLengthSpeed = 0.001f;
    Vector3 dir;
    /// <summary>
    /// Number of tip-end points that get no collider; with 10 points and a value of 2, Start gives
    /// colliders to indices 1 through 7.
    /// </summary>
    public int pointReducedCount;
    [Space(20)]
    public float editSegmentLength;
    public float editSegmentStart;
    public bool isGrowHairNow;
    public bool isHairDryerOn;
    public enum HairOperationEnumerator
    {
        NONE,
        CUTTING,
        FREE_DRAG,
        DRYER,
        GROW,
        SHOWER
    }
    /// <summary>
    /// Static, so one mode value covers every HairDemo instance.
    /// </summary>
    public static HairOperationEnumerator currentHairOperation = HairOperationEnumerator.FREE_DRAG;
    /// <summary>
    /// Mouse position from the previous held frame; Update subtracts it from the current one to get
    /// touchdifference, the per-frame drag delta in pixels.
    /// </summary>
    public static Vector3 mouseTouchdifference = Vector3.zero;
    public static Vector3 touchdifference = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        boxCollidersList = new List<BoxCollider>();
        rigidBodyList = new List<Rigidbody>();
        for (int k = 0; k < hairObjects.Count; k++)
        {
            for (int i = 0; i < hairObjects[k].hairPoints.Count; i++)
            {
                hairObjects[k].hairPoints[i].GetComponent<MeshRenderer>().enabled = enableSphereRenderers;
                HairSegment hairSegment = hairObjects[k].hairPoints[i].GetComponent<HairSegment>();
                // Index 0 is excluded, so a cutting raycast can never set selectedHairpoint to the
                // root.
                if (i > 0 && i < hairObjects[k].hairPoints.Count - pointReducedCount)
                {
                    var obj = new GameObject();
                    obj.transform.SetParent(hairObjects[k].hairPoints[i].transform);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.layer = 8;
                    var boxCollider = obj.AddComponent<BoxCollider>();
                    boxCollider.gameObject.AddComponent<HairCollider>();
                    boxCollider.size = new Vector3(1,0.6f,1f);
                    boxCollider.center = Vector3.zero;
                    // A kinematic rigidbody follows its parent point without physics forces moving
                    // it.
                    var dRigidBody = boxCollider.gameObject.AddComponent<Rigidbody>();
                    dRigidBody.isKinematic = true;
                    if (hairSegment != null)
                    {
                        // GetChild(0) expects the collider object just created to be the point's
                        // first child; if another child already sits at index 0, that one is
                        // linked instead.
                        hairSegment.hairColliderObject = hairObjects[k].hairPoints[i].GetChild(0).GetComponent<HairCollider>();
                        hairSegment.hairColliderObject.parentHairObject = hairObjects[k];
                        hairSegment.hairColliderObject.hairSegmentObject = hairSegment;
                        hairSegment.hairColliderObject.colliderIndex = i;
                    }
                    rigidBodyList.Add(dRigidBody);
                    boxCollidersList.Add(boxCollider);
                }
                if (hairSegment != null)
                {
                    // Every point with a HairSegment starts at the default spacing, including
                    // points that have no collider.
                    hairSegment.distanceFromPeerSegment = defaultSegmentDistance;
                }
            }
            // The spline gets the same list reference, so later changes to hairPoints also show up
            // in splinePoints.
            hairObjects[k].hairSpline.splinePoints = hairObjects[k].hairPoints;
        }
        currentSegmentDistance = defaultSegmentDistance;
    }
    [ContextMenu("AlignHairs")]
    public void AlignHairs()
    {
        for (int k = 0; k < hairObjects.Count; k++)
        {
            float t;

            Vector3 vec = hairObjects[k].hairPoints[0].transform.position;
            t = vec.y;

            for (int i = 0; i < hairObjects[k].hairPoints.Count; i++)
            {
                hairObjects[k].hairPoints[i].transform.position = new Vector3(hairObjects[k].hairPoints[i].transform.position.x, t, hairObjects[k].hairPoints[i].transform.position.z);
                hairObjects[k].hairPoints[i].name = i + string.Empty;
                t += defaultSegmentDistance;
            }
        }

        for (int k = 0; k < hairObjects.Count; k++)
        {
            hairObjects[k].hairSpline.splinePoints = hairObjects[k].hairPoints;
            if (enableCatmulRom == true)
                hairObjects[k].hairSpline.CatmulRomGeneric();
            if (hairObjects[k].lineRenderer != null)
            {
                hairObjects[k].lineRenderer.positionCount = hairObjects[k].hairSpline.newPoints.Count;
                hairObjects[k].lineRenderer.SetPositions(hairObjects[k].hairSpline.newPoints.ToArray());
            }
            // Assigns back the list reference set just above, so the strand keeps the same points.
            hairObjects[k].hairPoints = hairObjects[k].hairSpline.splinePoints;
        }
    }

    public void _EnableHairCutting()
    {
        // Calling _EnableHairDryer while the dryer is on toggles it off and re-enables the
        // colliders; the mode it sets, FREE_DRAG, is then overridden on the next line.
        if (isHairDryerOn == true)
        {
            _EnableHairDryer();
        }
        currentHairOperation = HairOperationEnumerator.CUTTING;
    }
    public void _EnableFreeHairMovement()
    {
        if (isHairDryerOn == true)
        {
            _EnableHairDryer();
        }
        currentHairOperation = HairOperationEnumerator.FREE_DRAG;
    }
    /// <summary>
    /// While the dryer is on, every hair collider is disabled, so cutting raycasts cannot hit the
    /// strands, and the mode is DRYER. Turning it off re-enables the colliders and returns to
    /// FREE_DRAG.
    /// </summary>
    public void _EnableHairDryer()
    {
        isHairDryerOn = !isHairDryerOn;
        if (isHairDryerOn == true)
        {
            currentHairOperation = HairOperationEnumerator.DRYER;
            for (int i = 0; i < boxCollidersList.Count; i++)
            {
                boxCollidersList[i].enabled = false;
            }
        }
        else
        {
            currentHairOperation = HairOperationEnumerator.FREE_DRAG;
            for (int i = 0; i < boxCollidersList.Count; i++)
            {
                boxCollidersList[i].enabled = true;
            }
        }
    }
    /// <summary>
    /// Starts growth: Update keeps lowering editSegmentLength and runs the GROW pass until
    /// _GrowHairUp clears the flag.
    /// </summary>
    public void _GrowHairDown()
    {
        if (isHairDryerOn == true)
        {
            _EnableHairDryer();
        }
        currentHairOperation = HairOperationEnumerator.GROW;
        isGrowHairNow = true;
    }
    public void _GrowHairUp()
    {
        if (isHairDryerOn == true)
        {
            _EnableHairDryer();
        }
        currentHairOperation = HairOperationEnumerator.FREE_DRAG;
        editSegmentLength = 0;
        isGrowHairNow = false;
    }
    /// <summary>
    /// Changes dragSpeed on every hair collider by a fixed step of 0.0001; no bound is applied
    /// here.
    /// </summary>
    public void _MoveSpeedUp()
    {
        for (int i = 0; i < boxCollidersList.Count; i++)
        {
            boxCollidersList[i].gameObject.GetComponent<HairCollider>().dragSpeed += 0.0001f;
            Debug.Log(boxCollidersList[i].gameObject.GetComponent<HairCollider>().dragSpeed);
        }
    }
    public void _MoveSpeedDown()
    {
        for (int i = 0; i < boxCollidersList.Count; i++)
        {
            boxCollidersList[i].gameObject.GetComponent<HairCollider>().dragSpeed -= 0.0001f;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // While F is held or the dryer is on, each strand's selected point moves 10% of the way
        // toward a spot 15 units away, opposite to the root-to-cursor direction, with z flattened
        // to 0. The inner loop repeats this once per non-root point, so a strand of n points gets
        // n−1 easing steps per frame.
        if (Input.GetKey(KeyCode.F) || isHairDryerOn == true)
        {
            for (int k = 0; k < hairObjects.Count; k++)
            {
                for (int i = 1; i < hairObjects[k].hairPoints.Count; i++)
                {
                    Vector3 v = hairObjects[k].hairPoints[hairObjects[k].selectedHairpoint].transform.position;
                    Vector3 mouse = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 v3 = v - GetDirection(hairObjects[k].hairPoints[0].position, mouse) * 15f;
                    v3 = new Vector3(v3.x, v3.y, 0);
                    hairObjects[k].hairPoints[hairObjects[k].selectedHairpoint].transform.position = Vector3.Lerp(v, v3, 0.1f);
                }
            }
        }
        if(isGrowHairNow == true)
        {
            editSegmentLength -= editSegmentLengthSpeed;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Recorded on the press frame, which is also the first held frame, so the first drag
            // delta is zero.
            mouseTouchdifference = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            if (currentHairOperation == HairOperationEnumerator.CUTTING)
            {
                Ray raycast = mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit raycastHit;
                // A hit on a hair collider selects that point, moves it to the cursor's x and y,
                // and stores its index as the strand's hairLength.
                if (Physics.Raycast(raycast, out raycastHit))
                {
                    if (raycastHit.collider)
                    {
                        HairCollider RaycastedHairObject;
                        if (RaycastedHairObject = raycastHit.transform.GetComponent<HairCollider>())
                        {
                            RaycastedHairObject.parentHairObject.selectedHairpoint = RaycastedHairObject.colliderIndex;
                            Vector3 v = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                            RaycastedHairObject.hairSegmentObject.transform.position = new Vector3(v.x, v.y, RaycastedHairObject.hairSegmentObject.transform.position.z);
                            RaycastedHairObject.parentHairObject.hairLength = RaycastedHairObject.colliderIndex;
                        }
                    }
                }
                // For every strand, points from hairLength to the tip get spacing 0, so each one
                // is placed exactly on the point before it and the tail collapses onto the cut
                // point; for example, hairLength 4 on a 10-point strand stacks points 5 to 9 on
                // point 4.
                for (int k = 0; k < hairObjects.Count; k++)
                {
                    for (int i = hairObjects[k].hairLength; i < hairObjects[k].hairPoints.Count - 1; i++)
                    {
                        Transform t1 = hairObjects[k].hairPoints[i];
                        Transform t2 = hairObjects[k].hairPoints[i + 1].transform;

                        t1.GetComponent<HairSegment>().distanceFromPeerSegment = 0;
                        t2.GetComponent<HairSegment>().distanceFromPeerSegment = 0;

                        Vector3 dirr = GetDirection(t1, t2);

                        Vector3 v3 = t1.position - dirr * t1.GetComponent<HairSegment>().distanceFromPeerSegment;
                        // Two points in the same place give a NaN direction (0/0), and NaN times
                        // zero stays NaN, so the guard keeps an already collapsed tail from taking
                        // NaN positions.
                        if (!isNaN(dirr))
                        {
                            t2.position = v3;
                        }
                    }
                }
            }
            else if (currentHairOperation == HairOperationEnumerator.FREE_DRAG)
            {
                // The collision sphere follows the cursor in the z = 0 plane only while the button
                // is held, and it is hidden on release.
                Vector3 mouse = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                collisionSphere.position = new Vector3(mouse.x, mouse.y, 0);

                touchdifference = Input.mousePosition - mouseTouchdifference;
                collisionSphere.gameObject.SetActive(true);
            }
            // This runs on every held frame in every mode, so the next touchdifference measures
            // exactly one frame of movement.
            mouseTouchdifference = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            collisionSphere.gameObject.SetActive(false);
        }

        for (int k = 0; k < hairObjects.Count; k++)
        {
            // Two passes re-space the strand around the selected point, each moving a point onto
            // the line to its already placed neighbour. The first goes toward the root and stops
            // at point 1, so the root never moves; the second goes toward the tip. The root-ward
            // pass uses the moved point's spacing, the tip-ward pass the fixed point's spacing.
            if (currentHairOperation == HairOperationEnumerator.FREE_DRAG || isHairDryerOn == true)
            {
                for (int i = hairObjects[k].selectedHairpoint; i > 1; i--)
                {
                    Transform t1 = hairObjects[k].hairPoints[i];
                    Transform t2 = hairObjects[k].hairPoints[i - 1].transform;

                    Vector3 direction = GetDirection(t1, t2);

                    if (!isNaN(direction))
                    {
                        // Example: with t1 at (0,0), t2 at (0,-2) and spacing 0.5, the direction
                        // is (0,1), so t2 moves to (0,-0.5).
                        t2.position = t1.position - direction * t2.GetComponent<HairSegment>().distanceFromPeerSegment;
                    }
                }

                for (int i = hairObjects[k].selectedHairpoint; i < hairObjects[k].hairPoints.Count - 1; i++)
                {
                    Transform t1 = hairObjects[k].hairPoints[i + 1].transform;
                    Transform t2 = hairObjects[k].hairPoints[i].transform;

                    Vector3 direction = GetDirection(t2, t1);

                    if (!isNaN(direction))
                    {
                        t1.position = t2.position - direction * t2.GetComponent<HairSegment>().distanceFromPeerSegment;
                    }
                }
            }

            // Any spacing above defaultSegmentDistance is replaced by editSegmentLength, because
            // Lerp with t = 1 returns its second argument, and is then floored at the default. The
            // next point is then laid outward along the line from the root. Example: default 0.5,
            // spacing 0.8 and editSegmentLength −0.002 give −0.002, which is floored to 0.5.
            if (currentHairOperation == HairOperationEnumerator.GROW && isGrowHairNow == true)
            {
                for (int i = 0; i < hairObjects[k].hairPoints.Count - 1; i++)
                {
                    Transform t1 = hairObjects[k].hairPoints[i].transform;
                    Transform t2 = hairObjects[k].hairPoints[i + 1].transform;

                    // Points from t2 toward the root, so subtracting it below moves t2 away from
                    // the root.
                    Vector3 directionPrev = GetDirection(hairObjects[k].hairPoints[0], t2);

                    if (!isNaN(directionPrev))
                    {
                        if (t1.GetComponent<HairSegment>().distanceFromPeerSegment > defaultSegmentDistance)
                        {
                            t1.GetComponent<HairSegment>().distanceFromPeerSegment = Mathf.Lerp(t1.GetComponent<HairSegment>().distanceFromPeerSegment, editSegmentLength, 1);
                            if (t1.GetComponent<HairSegment>().distanceFromPeerSegment < defaultSegmentDistance)
                            {
                                t1.GetComponent<HairSegment>().distanceFromPeerSegment = defaultSegmentDistance;
                            }
                        }
                        if (t2.GetComponent<HairSegment>().distanceFromPeerSegment > defaultSegmentDistance)
                        {
                            t2.GetComponent<HairSegment>().distanceFromPeerSegment = Mathf.Lerp(t2.GetComponent<HairSegment>().distanceFromPeerSegment, editSegmentLength, 1);
                            if (t2.GetComponent<HairSegment>().distanceFromPeerSegment < defaultSegmentDistance)
                            {
                                t2.GetComponent<HairSegment>().distanceFromPeerSegment = defaultSegmentDistance;
                            }
                            t2.position = t1.position - directionPrev * t1.GetComponent<HairSegment>().distanceFromPeerSegment;
                        }
                        // Each processed pair resets hairLength to the strand's original length,
                        // replacing the index set by cutting.
                        hairObjects[k].hairLength = hairObjects[k].hairOriginalLength;
                    }
                }
            }

            // When not growing, one root-to-tip pass puts each point at its predecessor's spacing
            // along their current line. It runs after the drag passes, so its result is what gets
            // drawn.
            if (isGrowHairNow == false)
            {
                for (int i = 0; i < hairObjects[k].hairPoints.Count - 1; i++)
                {
                    Transform t1 = hairObjects[k].hairPoints[i].transform;
                    Transform t2 = hairObjects[k].hairPoints[i + 1].transform;

                    Vector3 direction = GetDirection(t1, t2);

                    if (!isNaN(direction))
                    {
                        t2.position = t1.position - direction * t1.GetComponent<HairSegment>().distanceFromPeerSegment;
                    }
                }
            }

            // Copies the raw point positions, not the spline samples; unlike AlignHairs, this
            // expects a line renderer on every strand.
            for (int i = 0; i < hairObjects[k].hairPoints.Count; i++)
            {
                hairObjects[k].lineRenderer.positionCount = hairObjects[k].hairPoints.Count;
                hairObjects[k].lineRenderer.SetPosition(i, hairObjects[k].hairPoints[i].transform.position);
            }
        }
    }
    /// <summary>
    /// True only when all three components are NaN, which is what both GetDirection overloads
    /// return for two points in the same place.
    /// </summary>
    public bool isNaN(Vector3 direction)
    {
        return (float.IsNaN(direction.x) && float.IsNaN(direction.y) && float.IsNaN(direction.z));
    }

    /// <summary>
    /// Unit vector from the first point toward the second; the Transform overload below uses the
    /// opposite order.
    /// </summary>
    public Vector3 GetDirection(Vector3 fromDirection, Vector3 toDirection)
    {
        Vector3 direction = toDirection - fromDirection;
        float distance = direction.magnitude;
        direction /= distance;
        return direction;
    }
    /// <summary>
    /// Unit vector from toDirection toward fromDirection, the reverse of the Vector3 overload;
    /// Update subtracts it to step from fromDirection toward toDirection.
    /// </summary>
    public Vector3 GetDirection(Transform fromDirection, Transform toDirection)
    {
        Vector3 direction = fromDirection.position - toDirection.position;
        float distance = direction.magnitude;
        direction /= distance;
        return direction;
    }
    public void LateUpdate()
    {

    }
    /// <summary>
    /// Gives the same result as the Vector3 overload of GetDirection on the two positions: a unit
    /// vector from source to target.
    /// </summary>
    public Vector3 CalculateDirection(Transform source, Transform target)
    {
        Vector3 direction = target.position - source.position;
        var distance = direction.magnitude;
        direction /= distance;
        return direction;
    }
}
