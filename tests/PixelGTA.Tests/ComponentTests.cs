/*
 * Checks single game components through the game's typed commands: a held attack repeating, key R
 * reloading the scene, the log reporter's label, the ad stub's console messages, the example
 * scene's spinning, facing and far-object removal, the door hint with its E action, and a
 * real-time wait while game time stands still. Most tests load a scene through Host, move time
 * with Play or Host.Run, and read the result from Find or from the printed screen.
 */
using System.Collections;
using PixelGTA.Scripts;
using UnityEngine;
using Xunit;

namespace PixelGTA.Tests
{
    public class ComponentTests : GameTest
    {
        /// <summary>
        /// A bare component whose private Action method counts its calls; the E test reads Used to
        /// see whether Action reached the door, and the real-time test uses it only as something to
        /// run a coroutine on.
        /// </summary>
        private class Door : MonoBehaviour
        {
            public int Used;

            private void Action()
            {
                Used++;
            }
        }

        [Fact]
        public void HoldingAttackRepeatsItUntilReleased()
        {
            Host.LoadScene("Main");
            // Holding Attack for 2.6 seconds must fire more than once, leaving the clip at 9 with
            // the 24 in reserve untouched; the extra second after release shows that firing
            // stopped.
            Play("wait 0.2", "down Attack", "wait 2.6", "up Attack");
            Assert.Contains("Bullets: 9/24", Play("wait 1", "show"));
        }

        [Fact]
        public void KeyRReloadsTheScene()
        {
            Host.LoadScene("Main");
            var player = Find("Player");
            Play("wait 3");
            // Moving the player away from the origin first makes the reload visible, because a
            // fresh Player must then stand back near the origin.
            player.transform.position = new Vector3(5, 0, 5);
            Assert.DoesNotContain("Error", Play("key R", "wait 0.1"));
            // A destroyed Unity object converts to false, so this checks that the old player
            // object was destroyed by the reload.
            Assert.False(player);
            Assert.True(Find("Player").transform.position.magnitude < 0.1f);
        }

        [Fact]
        public void ReporterDrawsTheLatestLogLines()
        {
            Host.LoadScene("Main");
            Debug.Log("hello reporter");
            Assert.Contains("label: hello reporter", Play("wait 0.1", "show"));
        }

        [Fact]
        public void AdsShowVideosButNotBannersOrInterstitialsTheyWereNotStartedFor()
        {
            var output = new System.IO.StringWriter();
            var console = System.Console.Out;
            // The ad stub reports by writing lines to the console, so the console is captured here
            // and put back before the lines are compared.
            System.Console.SetOut(output);
            var ads = MyAppodeal.instance;
            ads.Init();
            Assert.True(ads.showSkippableVideo());
            Assert.True(ads.showRewardedVideo());
            Assert.False(ads.showInterstitial());
            ads.showBanner();
            ads.hideBanner();
            System.Console.SetOut(console);
            // Both videos report loading during Init, then each plays open, (finish for the
            // skippable one) and close in call order; the interstitial returns false and the
            // banner calls add no lines.
            Assert.Equal(new[] { "Skippable Video loaded", "Rewarded Video loaded", "Skippable Video opened", "Skippable Video finished",
                "Skippable Video closed", "Rewarded Video opened", "Rewarded Video Reward: 5000 points", "Rewarded Video closed" },
                output.ToString().Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void ExampleComponentsSpinFaceAndDestroyFarObjects()
        {
            Host.LoadScene("Example");
            Play("wait 0.5");
            var watcher = Find("Watcher").transform;
            // A band of 48 to 52 degrees after 0.5 seconds implies the Rotator turns about 100
            // degrees a second.
            Assert.InRange(Find("Rotator").transform.eulerAngles.y, 48, 52);
            // A dot product above 0.999 puts the Watcher's forward within about 2.6 degrees of the
            // direction to the Orbiter.
            Assert.True(Vector3.Dot(watcher.forward, (Find("Orbiter").transform.position - watcher.position).normalized) > 0.999f);
            Assert.True(Find("NearObject"));
            Assert.Empty(Host.FindAll("FarObject"));
        }

        [Fact]
        public void EnterExitCameraHintsAndSendsActionOnE()
        {
            Host.LoadScene("Example");
            var door = Find("Door").AddComponent<Door>();
            // The doubled single quotes are part of the label text the game prints.
            Assert.Contains("label: Press ''E'' key to Use", Play("wait 0.1", "key E", "show"));
            Assert.Equal(1, door.Used);
            // With the door moved away, the hint must be gone and E must no longer reach Action,
            // so Used stays at 1.
            door.transform.position = new Vector3(0, 0, 5);
            Assert.DoesNotContain("label:", Play("key E", "show"));
            Assert.Equal(1, door.Used);
        }

        [Fact]
        public void WaitForRealTimeWaitsWhileGameTimeStands()
        {
            var done = false;
            IEnumerator Routine()
            {
                yield return CoroutineUtilities.WaitForRealTime(1);
                done = true;
            }
            new GameObject("Runner").AddComponent<Door>().StartCoroutine(Routine());
            // At timeScale 0 game time does not advance, so only real time can end the one-second
            // wait: 0.9 seconds is not enough and a further 0.2 is.
            Time.timeScale = 0;
            Host.Run(0.9f);
            Assert.False(done);
            Host.Run(0.2f);
            Assert.True(done);
        }
    }
}
