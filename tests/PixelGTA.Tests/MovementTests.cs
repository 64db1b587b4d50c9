/*
 * Checks player control from input commands: the joystick axes walking and turning the player with
 * the camera trailing, jumping only from the ground, and Next and Previous moving through owned
 * weapons while the HUD icon and bullet text follow, except while a weapon is busy.
 */
using PixelGTA.Scripts;
using UnityEngine;
using Xunit;

namespace PixelGTA.Tests
{
    public class MovementTests : GameTest
    {
        [Fact]
        public void JoystickWalksThePlayerAndTheCameraFollowsFromBehind()
        {
            Host.LoadScene("Main");
            // Holding the vertical axis for one second moves the player about 5 units along z, so
            // walking speed is roughly 5 units a second.
            Play("wait 0.2", "axis Vertical 1", "wait 1", "axis Vertical 0", "wait 0.1");
            var player = Find("Player").transform.position;
            Assert.InRange(player.z, 4.5f, 5.5f);
            // Exact equality means the camera sits at a fixed offset, 1.6 up and 4 behind, once
            // the player has stopped for 0.1 seconds.
            Assert.Equal(player + new Vector3(0, 1.6f, -4), Find("Main Camera").transform.position);
            Play("axis Horizontal 1", "wait 1", "axis Horizontal 0");
            Assert.InRange(Find("Player").transform.position.x, 4.5f, 5.5f);
            // One second of full right input turns the player to a yaw near 90 degrees while also
            // carrying him about 5 units along x.
            Assert.InRange(Find("Player").transform.eulerAngles.y, 80f, 100f);
        }

        [Fact]
        public void JumpLiftsThePlayerOnlyFromTheGroundAndHeLandsAgain()
        {
            Host.LoadScene("Main");
            Play("wait 0.2", "click Jump", "wait 0.2");
            // After 0.2 seconds of a jump the player should be between 0.6 and 1.2 units up.
            Assert.InRange(Find("Player").transform.position.y, 0.6f, 1.2f);
            // A second tap in the air gives no new lift: a fresh jump would be near 2 by now.
            Play("click Jump", "wait 0.2");
            Assert.InRange(Find("Player").transform.position.y, 1.2f, 1.8f);
            Play("wait 1.2");
            // A further 1.2 seconds bring him back to the ground, within 0.1 of zero height.
            Assert.InRange(Find("Player").transform.position.y, 0f, 0.1f);
        }

        [Fact]
        public void NextAndPreviousSwitchTheWeaponWithTheHudIconUnlessTheWeaponIsBusy()
        {
            var weapons = (Resources.Load("DefaultWeapons") as TextAsset).text;
            // Rewriting every false Bought in the default weapon text to true before the scene
            // loads makes the player carry all weapons.
            PlayerPrefs.SetString("Weapons", weapons.Replace("\"Bought\": false", "\"Bought\": true"));
            Host.LoadScene("Main");
            var collection = GameData.Player.Person.Weapons;
            var icon = Find<UnityEngine.UI.Image>("WeaponIcon");
            // The waits after each click give the switch time to finish before the weapon and icon
            // are read.
            Play("wait 0.2", "click Next", "wait 0.6");
            Assert.Equal("Automat", collection.CurrentWeapon.WeaponName);
            Assert.Equal("Automat", icon.sprite.name);
            Assert.Contains("Bullets: 30/60", Play("show"));
            // From the first weapon Previous wraps round to the last.
            Play("wait 0.5", "click Previous", "wait 1.1", "click Previous", "wait 0.6");
            Assert.Equal("Sword", collection.CurrentWeapon.WeaponName);
            Assert.Equal("Sword", icon.sprite.name);
            // The sword has no ammunition, so the Bullets line is printed empty.
            Assert.Contains("Bullets: " + System.Environment.NewLine, Play("show"));
            var player = Find("Player").transform;
            Assert.True(player.Find("Sword").gameObject.activeSelf);
            Assert.False(player.Find("Automat").gameObject.activeSelf);
            // While the sword swings neither the weapon nor the strip moves.
            Play("wait 0.5", "click Attack", "click Next", "wait 0.6");
            Assert.Equal("Sword", collection.CurrentWeapon.WeaponName);
            Assert.Equal("Sword", icon.sprite.name);
        }
    }
}
