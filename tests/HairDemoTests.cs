/*
 * Builds a six-point strand hanging straight down from y 2, with a front orthographic camera so
 * screen positions map onto points. A HairDemo owns the strand. Each test switches a demo mode,
 * moves the mouse or a point, steps frames and checks positions and link lengths. The mode is
 * static, so the constructor resets it first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The strand-hair demo: one strand of six points hanging from its root, seen from the front.</summary>
public class HairDemoTests : GameTest
{
    HairDemo demo;
    Hair strand;
    Camera view;

    public HairDemoTests()
    {
        HairDemo.currentHairOperation = HairDemo.HairOperationEnumerator.FREE_DRAG;
        Host.Build(() =>
        {
            view = Add<Camera>("Main Camera");
            view.tag = "MainCamera";
            view.orthographic = true;
            view.transform.position = new Vector3(0, 0, -10);
            strand = Add<Hair>("Strand");
            strand.gameObject.AddComponent<HairSpline>();
            strand.hairLength = 6;
            strand.lineRendererPrefab = Add<LineRenderer>("Line");
            for (int i = 0; i < 6; i++)
            {
                var point = new GameObject("P" + i);
                point.transform.SetParent(strand.transform);
                // Points sit at y 2, 1.5, 1, 0.5, 0 and -0.5, so every link already matches the
                // 0.5 segment distance.
                point.transform.position = new Vector3(0, 2 - 0.5f * i, 0);
                point.transform.localScale = Vector3.one * 0.2f;
                point.AddComponent<MeshRenderer>();
                point.AddComponent<HairSegment>();
                strand.hairPoints.Add(point.transform);
            }
            demo = Add<HairDemo>("HairDemo");
            demo.hairObjects.Add(strand);
            demo.defaultSegmentDistance = 0.5f;
            demo.pointReducedCount = 1;
            demo.collisionSphere = Add<SphereCollider>("Sphere").transform;
        });
        Host.Step();
    }

    Vector3 Point(int i) => strand.hairPoints[i].position;
    /// <summary>
    /// Converts a world point to the screen position the mouse helpers take.
    /// </summary>
    Vector2 OnScreen(Vector3 world) => view.WorldToScreenPoint(world);

    [Fact]
    public void Cutting_across_a_strand_collapses_the_points_past_the_cut_onto_it()
    {
        demo._EnableHairCutting();
        // A click on point 3 (y 0.5) cuts there: hairLength becomes 3, points 4 and 5 collapse
        // onto point 3, point 2 stays at y 1, and the line still draws all six points.
        Host.MousePosition(OnScreen(Point(3)));
        Host.MouseButton(0, true);
        Host.Step();
        Host.MouseButton(0, false);
        Host.Step(3);

        Assert.Equal(3, strand.selectedHairpoint);
        Assert.Equal(3, strand.hairLength);
        Near(new Vector3(0, 0.5f, 0), Point(3));
        Near(Point(3), Point(4));
        Near(Point(3), Point(5));
        Near(new Vector3(0, 1, 0), Point(2));
        Assert.Equal(6, strand.lineRenderer.positionCount);
        for (int i = 0; i < 6; i++) Near(Point(i), strand.lineRenderer.GetPosition(i));
    }

    [Fact]
    public void Each_link_keeps_its_length_on_the_side_it_hangs()
    {
        // With no input the strand stays where it was built, so it starts at rest.
        Host.Step(10);
        for (int i = 0; i < 6; i++) Near(new Vector3(0, 2 - 0.5f * i, 0), Point(i));

        // The tip moves 0.3 to the right of point 4, which sits at the origin, making that link
        // 0.3 long; three frames bring it back to 0.5 with the tip still on the right.
        strand.hairPoints[5].position = new Vector3(0.3f, 0, 0);
        Host.Step(3);
        Assert.Equal(0.5f, Vector3.Distance(Point(4), Point(5)), 3);
        Assert.True(Point(5).x > Point(4).x);
    }

    [Fact]
    public void The_dryer_blows_the_selected_point_away_from_the_pointer()
    {
        demo._EnableHairDryer();
        Assert.Equal(HairDemo.HairOperationEnumerator.DRYER, HairDemo.currentHairOperation);
        Assert.All(demo.boxCollidersList, c => Assert.False(c.enabled));
        // The pointer is left of the strand at the root's height, so five frames push the tip
        // right past x 0.5 while its link stays 0.5.
        Host.MousePosition(OnScreen(new Vector3(-3, 2, 0)));
        Host.Step(5);

        Assert.True(Point(5).x > 0.5f);
        Assert.Equal(0.5f, Vector3.Distance(Point(4), Point(5)), 3);

        // A second call switches back to FREE_DRAG and turns the colliders on again.
        demo._EnableHairDryer();
        Assert.Equal(HairDemo.HairOperationEnumerator.FREE_DRAG, HairDemo.currentHairOperation);
        Assert.All(demo.boxCollidersList, c => Assert.True(c.enabled));
    }

    [Fact]
    public void Growing_restores_a_cut_length_until_the_grow_button_is_let_go()
    {
        // Growing restores a cut length and brings a stretched link back to its length.
        strand.hairLength = 2;
        // Link 3 is stretched to 1 against the demo's segment distance of 0.5.
        strand.hairPoints[3].GetComponent<HairSegment>().distanceFromPeerSegment = 1;
        demo._GrowHairDown();
        Host.Step();
        Assert.Equal(HairDemo.HairOperationEnumerator.GROW, HairDemo.currentHairOperation);
        Assert.Equal(6, strand.hairLength);
        Assert.Equal(0.5f, strand.hairPoints[3].GetComponent<HairSegment>().distanceFromPeerSegment);
        // Releasing clears the grow flag and edit length and returns to FREE_DRAG.
        demo._GrowHairUp();
        Assert.False(demo.isGrowHairNow);
        Assert.Equal(0, demo.editSegmentLength);
        Assert.Equal(HairDemo.HairOperationEnumerator.FREE_DRAG, HairDemo.currentHairOperation);
    }
}
