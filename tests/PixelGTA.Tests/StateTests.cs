/*
 * Checks the game state held in GameData and PlayerPrefs: saved points and star status loaded at
 * start, death with its ad, restart and new game, pausing, saving on quit, score popups and
 * messages, star levels with the pool caps they set, and points clamping at zero.
 */
using System.Linq;
using PixelGTA.Game;
using PixelGTA.Scripts;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PixelGTA.Tests
{
    public class StateTests : GameTest
    {
        private static PersonHandler Player => GameData.Player.Person;

        private static Text[] Popups => Find("ScoreBox").GetComponentsInChildren<Text>();

        [Fact]
        public void StartLoadsSavedPointsAndStatusAndDefaultWeapons()
        {
            // A status of 600 gives one star and a cop cap of 3, as the asserts below expect.
            PlayerPrefs.SetInt("Points", 1234);
            PlayerPrefs.SetFloat("Status", 600);
            Host.LoadScene("Main");
            var screen = Play("wait 0.2", "show");
            Assert.Contains("Score: 1234", screen);
            Assert.Contains("Message: 1 STAR", screen);
            // The default pistol starts with 12 loaded and 24 in reserve.
            Assert.Contains("Bullets: 12/24", screen);
            Assert.Equal(1, GameData.Stars);
            Assert.Equal(3, GameData.GetHolder("Cops").MaxGameObjectsOnScene);
            Assert.Single(Player.Weapons);
            Assert.Equal("Pistol", Player.Weapons.CurrentWeapon.WeaponName);
        }

        [Fact]
        public void DeathShowsTheScreenAndAdAndRestartKeepsFourFifths()
        {
            Host.LoadScene("Main");
            MyAppodeal.instance.Init();
            Play("wait 0.2");
            GameData.Points = 1000;
            // A hit of 1000 kills the player at once, which shows the death canvas and hides the
            // Attack button.
            Player.GetComponent<HPHandler>().DealDamage(1000, DamageType.Enviroment);
            Assert.True(Find("DeathCanvas").activeSelf);
            Assert.False(Find("Attack").activeSelf);
            // The skippable video opens about a second after death.
            Assert.Contains("Skippable Video opened", Play("wait 1.1"));
            Assert.DoesNotContain("Error", Play("click Restart", "wait 0.2"));
            // Restart keeps four fifths of the points: 1000 becomes 800.
            Assert.Equal(800, GameData.Points);
            Assert.False(Find("DeathCanvas").activeSelf);
            Player.GetComponent<HPHandler>().DealDamage(1000, DamageType.Enviroment);
            // NewGame, unlike Restart, takes the points to zero.
            Play("click NewGame", "wait 0.2");
            Assert.Equal(0, GameData.Points);
        }

        [Fact]
        public void PauseStopsTheGameAndResumeGoesOn()
        {
            Host.LoadScene("Main");
            // The vertical axis stays held during the pause, so any movement would show in the
            // player's z.
            Play("wait 0.2", "axis Vertical 1", "click Pause");
            // The roaming people on their way (not idling).
            var walkers = Object.FindObjectsOfType<AIController>().Where(ai => ai.MoveHandler == ai.Person && ai.CurrentActionName == "GetToTarget")
                .Select(ai => ai.Person.transform).ToArray();
            // Positions are recorded at the moment of pausing, to compare after a second of paused
            // time.
            var at = walkers.Select(w => w.position).ToArray();
            Play("wait 1");
            Assert.True(Find("PauseCanvas").activeSelf);
            // The player stays at z 0 to two decimals while paused.
            Assert.Equal(0f, Player.transform.position.z, 2);
            Assert.Equal(at, walkers.Select(w => w.position));
            // A bare wait without a number is rejected with a not understood message; the resume
            // then lets time run again.
            Assert.Contains("not understood wait", Play("wait", "click Resume", "wait 1"));
            Assert.False(Find("PauseCanvas").activeSelf);
            Assert.True(Player.transform.position.z > 0.5f);
            // After resuming, every recorded walker must have moved.
            Assert.DoesNotContain(walkers.Zip(at), w => w.First.position == w.Second);
        }

        [Fact]
        public void QuitSavesAndTheNextStartLoads()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            GameData.Points = 2000;
            // Buying the Automat for 1500 out of 2000 leaves 500 to be saved by quit.
            Play("click Shop", "click Next", "wait 1", "click WeaponPanel2/Buy", "click Close", "quit");
            // Repeating the test set-up on the same data path acts as the next start, so the saved
            // PlayerPrefs are read back.
            Host.Reset();
            Host.SetPersistentDataPath(DataPath);
            Scenes.Register();
            Host.LoadScene("Main");
            Assert.Contains("Score: 500", Play("wait 0.2", "show"));
            Assert.Equal(2, Player.Weapons.Count);
            Assert.Equal("Automat", Player.Weapons.CurrentWeapon.WeaponName);
        }

        [Fact]
        public void PopupsRiseAndFadeInTheShopTooAndMessagesClear()
        {
            Host.LoadScene("Main");
            MyAppodeal.instance.Init();
            Play("wait 0.2", "click Shop", "click WatchAds");
            // The ad payout shows a single green popup of 5000 in the ScoreBox even with the shop
            // open.
            var popup = Assert.Single(Popups);
            var y = popup.transform.position.y;
            Assert.Equal("5000", popup.text);
            Assert.Equal(Color.green, popup.color);
            GameData.Instance.DisplayText("HELLO");
            Play("wait 0.5");
            Assert.True(popup.transform.position.y > y);
            Assert.Equal("HELLO", Find<Text>("Message").text);
            // Two and a half seconds after the ad the popup is hidden and the message text is
            // cleared.
            Play("wait 2");
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(string.Empty, Find<Text>("Message").text);
        }

        [Fact]
        public void StarsStepWithStatusAndSetTheCaps()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            var cops = GameData.GetHolder("Cops");
            var pedestrians = GameData.GetHolder("Pedestrians");
            // The status values shown fit one star for each full 500: 600 gives 1, 1000 and 1200
            // give 2, 2100 gives 4.
            GameData.StarStatus = 1200;
            Assert.Equal(2, GameData.Stars);
            Assert.Equal((5, 1), (cops.MaxGameObjectsOnScene, pedestrians.MaxGameObjectsOnScene));
            GameData.StarStatus = 1000;
            Assert.Equal(2, GameData.Stars);
            GameData.StarStatus = 2100;
            Assert.Equal(4, GameData.Stars);
            // The cop cap shown here and in the other tests is one plus two per star: 1, 3, 5 and
            // 9 for 0, 1, 2 and 4 stars.
            Assert.Equal((9, 0), (cops.MaxGameObjectsOnScene, pedestrians.MaxGameObjectsOnScene));
            // A negative status clamps to 0, with no stars and the caps back at 1 cop and 6
            // pedestrians.
            GameData.StarStatus = -5;
            Assert.Equal((0f, 0), (GameData.StarStatus, GameData.Stars));
            Assert.Equal((1, 6), (cops.MaxGameObjectsOnScene, pedestrians.MaxGameObjectsOnScene));
        }

        [Fact]
        public void PointsClampAtZeroAndPartialResetKeepsFourFifths()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            GameData.Points = 30;
            // Setting -50 from 30 clamps to 0, and the popup shows the change actually made, -30.
            GameData.Points = -50;
            Assert.Equal(0, GameData.Points);
            Assert.Contains(Popups, popup => popup.text == "-30");
            GameData.Points = 7;
            GameData.StarStatus = 700;
            // Reset(false) keeps four fifths of the points with the fraction dropped (7 times 4/5
            // is 5.6, kept as 5), clears the stars and saves the points.
            GameData.Instance.Reset(false);
            Assert.Equal((5, 0), (GameData.Points, GameData.Stars));
            Assert.Equal(5, PlayerPrefs.GetInt("Points"));
        }
    }
}
