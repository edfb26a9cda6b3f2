/*
 * Checks that a camera orbiting a target keeps its distance while one finger drags it and moves
 * closer when two fingers spread apart. Orbit builds the camera inside Host.Build, hands it the
 * target, and steps one frame so its start-up runs before the test reads its position. The test
 * then feeds touches frame by frame through Host.Touch and Host.Step.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    static CameraMovement Orbit(Transform target)
    {
        CameraMovement orbit = null;
        Host.Build(() =>
        {
            orbit = Add<CameraMovement>("Camera");
            orbit.target = target;
        });
        Host.Step();
        return orbit;
    }

    [Fact]
    public void One_finger_orbits_the_camera_and_a_pinch_zooms_it()
    {
        Transform target = new GameObject("Head").transform;
        target.position = new Vector3(0, 0, 4);
        // The camera keeps the distance it starts at, well inside its maximum of 20.
        CameraMovement orbit = Orbit(target);
        Assert.Equal(4f, Vector3.Distance(orbit.transform.position, target.position), 3);

        // A 20-pixel horizontal drag of finger 0 must turn the camera by more than a degree and
        // still leave it 4 from the target.
        Host.Touch(0, new Vector2(600, 300));
        Host.Step();
        Host.Touch(0, new Vector2(620, 300));
        Host.Step();
        Host.Touch(0, null);
        Host.Run(1);
        Assert.True(Quaternion.Angle(Quaternion.identity, orbit.transform.rotation) > 1);
        Assert.Equal(4f, Vector3.Distance(orbit.transform.position, target.position), 3);

        // Fingers moving apart bring the camera in, down to the distance it started at.
        Host.Touch(0, new Vector2(600, 300));
        Host.Touch(1, new Vector2(700, 300));
        Host.Step();
        // Each step widens the gap by 20 pixels, so after 30 steps the fingers sit at 300 and
        // 1000, 700 apart from a start of 100. The camera must then be nearer than 3.5 to the
        // target, down from 4.
        for (int i = 1; i <= 30; i++)
        {
            Host.Touch(0, new Vector2(600 - 10 * i, 300));
            Host.Touch(1, new Vector2(700 + 10 * i, 300));
            Host.Step();
        }
        Assert.True(Vector3.Distance(orbit.transform.position, target.position) < 3.5f);
    }
}
