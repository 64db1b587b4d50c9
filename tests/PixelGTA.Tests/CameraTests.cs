/*
 * These tests load the Main scene, drive it with scripted input through Play and check the camera
 * rig's transforms. They cover the Pivot's yaw and pitch from the mouse axes and the camera
 * swinging behind the car while driving. They also cover the camera's distance to the Pivot
 * against walls, under the wheel and in the near view, and whether the player's model is drawn
 * when the camera is close. The last test covers renderers between camera and player fading and
 * then getting back their own shader and alpha. Distance and PlayerShown are the two readings most
 * of the assertions rest on.
 */
using UnityEngine;
using Xunit;

namespace PixelGTA.Tests
{
    public class CameraTests : GameTest
    {
        /// <summary>
        /// World distance from the Pivot to the Main Camera: the tests expect about 4 at rest on
        /// foot and near 0 in the near view or against a wall.
        /// </summary>
        private static float Distance()
        {
            return Vector3.Distance(Find("Pivot").transform.position, Find("Main Camera").transform.position);
        }

        /// <summary>
        /// Transform.Find gives null when Player has no direct child named Model, and GetComponent
        /// on that null then throws instead of returning false.
        /// </summary>
        private static bool PlayerShown()
        {
            return Find("Player").transform.Find("Model").GetComponent<MeshRenderer>().enabled;
        }

        [Fact]
        public void MouseTurnsTheCameraOnFootWithinItsPitchAndItSwingsBehindTheCarWhenDriving()
        {
            Host.LoadScene("Main");
            // Mouse X is held at 1 over the waits and Mouse Y is given one 0.02 s burst of -10;
            // the assertions then allow 0.1 degree either side of pitch 60 and yaw 90.
            Play("wait 0.2", "axis Mouse X 1", "wait 0.1", "axis Mouse Y -10", "wait 0.02", "axis Mouse X 0", "axis Mouse Y 0");
            var turn = Find("Pivot").transform.eulerAngles;
            Assert.InRange(turn.x, 59.9f, 60.1f);
            Assert.InRange(turn.y, 89.9f, 90.1f);
            // The mouse is turned back and the player strafes right for 0.8 s to reach the car,
            // then drives with Gas and Right and ends with one straight second before the check.
            Play("axis Mouse X -1", "axis Mouse Y 4", "wait 0.02", "axis Mouse Y 0", "wait 0.1", "axis Mouse X 0",
                "axis Horizontal 1", "wait 0.8", "axis Horizontal 0",
                "wait 0.1", "click GetInCar", "down Gas", "down Right", "wait 1.5", "up Right", "wait 1");
            var car = Find("PlayerCar").transform;
            // Adding 540 keeps the sum positive and maps a yaw difference of 0 to 180, so a match
            // across the 0/360 seam still lands in range: car 359 and pivot 1 give 898 % 360 =
            // 178, which passes.
            Assert.InRange((car.eulerAngles.y - Find("Pivot").transform.eulerAngles.y + 540) % 360, 177f, 183f);
            // The camera is expected within 0.5 of a point 1.6 above the car and 4 back along the
            // car's forward.
            var behind = car.position + new Vector3(0, 1.6f, 0) - car.forward * 4 - Find("Main Camera").transform.position;
            Assert.InRange(behind.magnitude, 0f, 0.5f);
        }

        [Fact]
        public void AWallPullsTheCameraInAndTheCloseCameraHidesThePlayer()
        {
            Host.LoadScene("Main");
            // Backing up for 2 s is expected to bring a wall close enough that the camera is
            // pulled in to 1.4–1.7 from the pivot, still far enough for the model to be drawn.
            Play("wait 0.2", "axis Vertical -1", "wait 2", "axis Vertical 0", "wait 0.1");
            Assert.InRange(Distance(), 1.4f, 1.7f);
            Assert.True(PlayerShown());
            // Half a second more against the wall leaves the camera within 0.5 of the pivot, and
            // the model is then hidden; a second of walking forward frees it back to the full 4.
            Play("axis Vertical -1", "wait 0.5", "axis Vertical 0", "wait 0.1");
            Assert.InRange(Distance(), 0f, 0.5f);
            Assert.False(PlayerShown());
            Play("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 0.2");
            Assert.InRange(Distance(), 3.9f, 4.1f);
            Assert.True(PlayerShown());
        }

        [Fact]
        public void WheelZoomsBetweenTheLimitsAndGTogglesTheNearView()
        {
            Host.LoadScene("Main");
            // Assert.Equal on preferredDistance checks the exact limits the wheel stops at, while
            // Distance gets a tolerance.
            var master = Find<MasterCameraCS>("CameraRig");
            Play("wait 0.2", "key G", "wait 0.2");
            Assert.InRange(Distance(), 0f, 0.01f);
            // The where output shows the Model still active with only its renderer hidden, so the
            // player is simply not drawn in the near view.
            Assert.Contains("active True renderer hidden", Play("where Player/Model"));
            Play("key G", "wait 0.2");
            Assert.InRange(Distance(), 3.9f, 4.1f);
            Assert.Contains("active True renderer shown", Play("where Player/Model"));
            // Turned round, nothing stands behind the camera.
            Play("axis Mouse X 12", "wait 0.02", "axis Mouse X 0", "axis Mouse ScrollWheel -1", "wait 1");
            // Scrolling at -1 for a second drives the preferred distance to its top limit of 15,
            // and scrolling at +1 drives it to the bottom limit of 0, where the model is hidden as
            // in the near view.
            Assert.Equal(15f, master.preferredDistance);
            Assert.InRange(Distance(), 14.9f, 15f);
            Play("axis Mouse ScrollWheel 1", "wait 1");
            Assert.Equal(0f, master.preferredDistance);
            Assert.InRange(Distance(), 0f, 0.1f);
            Assert.False(PlayerShown());
        }

        [Fact]
        public void ALampPostBetweenTheCameraAndThePlayerFadesAndComesBack()
        {
            Host.LoadScene("Main");
            // The strafe below is expected to put this lamp, the sign and the box between the
            // camera and the player.
            var lamp = Find<MeshRenderer>("Lamp");
            // A sign's collider holds two renderers of their own shader and alpha; a faded box is destroyed.
            var sign = new GameObject("Sign");
            sign.transform.position = new Vector3(-3, 1.65f, -1);
            sign.transform.localScale = Vector3.one * 0.1f;
            sign.AddComponent<BoxCollider>();
            // The parent setter keeps each child's world position, so the renderers stay where
            // they were created while belonging to the sign's collider.
            new GameObject("Plain").AddComponent<MeshRenderer>().transform.parent = sign.transform;
            var glass = new GameObject("Glass").AddComponent<MeshRenderer>();
            glass.transform.parent = sign.transform;
            glass.material.shader = Shader.Find("Legacy Shaders/Diffuse");
            glass.material.color = new Color(1, 1, 1, 0.6f);
            var box = new GameObject("Box");
            box.AddComponent<BoxCollider>();
            box.AddComponent<MeshRenderer>();
            box.transform.position = new Vector3(-3, 1.65f, -1.5f);
            box.transform.localScale = sign.transform.localScale;
            Play("wait 0.2", "axis Horizontal -1", "wait 0.6", "axis Horizontal 0", "wait 0.1");
            // While in the line, the lamp, the glass and the box all show alpha 0.2; the glass
            // drops from its own 0.6.
            Assert.Equal("Transparent/Diffuse", lamp.material.shader.name);
            Assert.Equal(0.2f, lamp.material.color.a);
            Assert.Equal(0.2f, glass.material.color.a);
            Assert.Equal(0.2f, box.GetComponent<Renderer>().material.color.a);
            // The box is destroyed while still faded, and the fade must then be undone without any
            // Error in the output.
            Object.Destroy(box);
            var output = Play("wait 0.1", "axis Vertical 1", "wait 0.6", "axis Vertical 0", "wait 0.1");
            Assert.DoesNotContain("Error", output);
            // Each renderer gets back its own shader and alpha rather than one shared default: the
            // lamp and the first renderer under the sign return to Standard at 1, the glass to
            // Legacy Shaders/Diffuse at 0.6.
            Assert.Equal("Standard", lamp.material.shader.name);
            Assert.Equal(1f, lamp.material.color.a);
            Assert.Equal("Standard", sign.GetComponentInChildren<Renderer>().material.shader.name);
            Assert.Equal(1f, sign.GetComponentInChildren<Renderer>().material.color.a);
            Assert.Equal("Legacy Shaders/Diffuse", glass.material.shader.name);
            Assert.Equal(0.6f, glass.material.color.a);
        }
    }
}
