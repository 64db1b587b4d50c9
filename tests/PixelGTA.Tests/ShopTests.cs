/*
 * Drives the shop canvas opened from the Main scene: browsing panels with Next and Previous,
 * watching an ad for points, buying weapons and ammunition, unlocking, refusing purchases short of
 * points, and the lookups of WeaponsInfo and the index wrapping of WeaponCollection. Open loads
 * Main, initialises the ad stub so WatchAds can pay out, and returns the first shop screen.
 */
using PixelGTA.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PixelGTA.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Read afresh on every use, so it always gives the current player's collection.
        /// </summary>
        private static WeaponCollection Carried => GameData.Player.Person.Weapons;

        /// <summary>
        /// Found by name on each call, so it follows the scene currently loaded.
        /// </summary>
        private static ShopController Shop => Find<ShopController>("ShopCanvas");

        private static string Open()
        {
            Host.LoadScene("Main");
            MyAppodeal.instance.Init();
            return Play("wait 0.2", "click Shop", "show");
        }

        [Fact]
        public void BrowseWatchAdBuyWeaponAndAmmoAndUnlock()
        {
            var screen = Open();
            // Carriage returns are removed so the expected newline-joined text matches on any
            // platform.
            Assert.Contains("Text: Automat\nText: BUY\nText: 1500", screen.Replace("\r", ""));
            Assert.Contains("Points: 5000", Play("click WatchAds", "show"));
            Play("click Close", "click Shop", "click Next", "wait 1");
            // One Next scrolls the panel strip 400 units left, to the second panel.
            Assert.Equal(-400f, Find("Content").transform.localPosition.x);
            Assert.Contains("TotalAmmo: —", Play("show"));
            // Buying the Automat costs 1500 (5000 to 3500), selects it and gives 90 rounds.
            Assert.Contains("TotalAmmo: 90", Play("click WeaponPanel2/Buy", "show"));
            Assert.Equal(3500, GameData.Points);
            Assert.Equal("Automat", Carried.CurrentWeapon.WeaponName);
            // One ammunition purchase adds 60 rounds for 300 points (3500 to 3200).
            Assert.Contains("TotalAmmo: 150", Play("click BuyAmmo", "show"));
            Assert.Equal(3200, GameData.Points);
            var bazooka = Find("WeaponPanel3");
            Assert.False(bazooka.transform.Find("Buy").gameObject.activeSelf);
            Play("click WatchAds", "click Next", "wait 1", "click Unlock");
            Assert.True(bazooka.transform.Find("Buy").gameObject.activeSelf);
            Assert.Equal("Bazooka", bazooka.GetComponent<Image>().sprite.name);
            var pistol = (GunHandler)Carried[0];
            // Three loaded and two spare give the pistol five rounds before the next purchase.
            pistol.CurrentAmmunition = 3;
            pistol.TotalAmmunition = 2;
            Play("click WeaponPanel3/Buy");
            // After a second ad (5000 points) the total is back at 3200, so unlocking and buying
            // the Bazooka together cost 5000.
            Assert.Equal((3200, "Bazooka"), (GameData.Points, Carried.CurrentWeapon.WeaponName));
            // The rounds bought for the Automat are still carried after another purchase, and the
            // pistol's five rounds, less than a clip, are not counted twice.
            var automat = (GunHandler)Carried[1];
            Assert.Equal(150, automat.CurrentAmmunition + automat.TotalAmmunition);
            Assert.Equal((5, 0), (pistol.CurrentAmmunition, pistol.TotalAmmunition));
        }

        [Fact]
        public void ShortPointsAreRefusedAndWeaponsWithoutAmmunitionSpendNothing()
        {
            Open();
            GameData.Points = 1000;
            // With 1000 points the Automat panel offers no Buy button, so the click prints no
            // button, and the direct BuyWeapon call below must refuse as well.
            Assert.Contains("no button", Play("click Close", "click Shop", "click Next", "wait 1", "click WeaponPanel2/Buy"));
            Shop.BuyWeapon();
            Assert.Equal(1000, GameData.Points);
            Assert.False(Shop.WeaponsInfo[1].Bought);
            Assert.Single(Carried);
            // From the second panel two Previous clicks wrap round to the fourth, the Sword, whose
            // purchase takes 1000 to 200.
            Play("click Previous", "wait 1", "click Previous", "wait 1", "click WeaponPanel4/Buy");
            Assert.Equal((200, "Sword"), (GameData.Points, Carried.CurrentWeapon.WeaponName));
            // The Sword has no ammunition, so BuyAmmo spends nothing.
            Shop.BuyAmmo();
            Assert.Equal(200, GameData.Points);
            // Next wraps from the Sword back to the Pistol; with only 50 points its ammunition
            // purchase is refused and the totals stay.
            Play("click Next", "wait 1");
            GameData.Points = 50;
            var pistol = (GunHandler)Carried[0];
            var total = pistol.TotalAmmunition;
            Shop.BuyAmmo();
            Assert.Equal((50, total), (GameData.Points, pistol.TotalAmmunition));
        }

        [Fact]
        public void WeaponsInfoFindsByNameAndIndex()
        {
            Host.LoadScene("Main");
            var info = Shop.WeaponsInfo;
            // Each lookup is made twice so that a repeated call must give the same object or index
            // as the first.
            Assert.Same(info[2], info["Bazooka"]);
            Assert.Same(info[2], info["Bazooka"]);
            Assert.Equal(3, info.GetID("Sword"));
            Assert.Equal(3, info.GetID("Sword"));
            // An unknown name gives null by name and -1 by GetID.
            Assert.Null(info["Rifle"]);
            Assert.Equal(-1, info.GetID("Rifle"));
        }

        [Fact]
        public void WeaponCollectionSelectsWrapsAndClears()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            // A fresh collection fed all four shop weapons leaves the last one added current,
            // index 3.
            var weapons = new WeaponCollection(GameData.Player);
            foreach (var handler in Shop.WeaponHandlers)
            {
                weapons.Add(handler);
            }
            Assert.Equal(3, weapons.CurrentWeaponID);
            // Setting 4 wraps to 0 and setting -1 wraps to 3; only the current weapon's object is
            // active.
            weapons.CurrentWeaponID = 4;
            Assert.Equal(0, weapons.CurrentWeaponID);
            Assert.True(weapons[0].gameObject.activeSelf);
            Assert.False(weapons[3].gameObject.activeSelf);
            weapons.CurrentWeaponID = -1;
            Assert.Equal(3, weapons.CurrentWeaponID);
            weapons.CurrentWeaponID = 1;
            Assert.True(weapons[1].gameObject.activeSelf);
            Assert.False(weapons[3].gameObject.activeSelf);
            Assert.Same(GameData.Player.Person, weapons[1].Holder);
            // Clear sets the index to -1, leaves no current weapon, and deactivates and detaches
            // the weapons it held.
            weapons.Clear();
            Assert.Equal(-1, weapons.CurrentWeaponID);
            Assert.Null(weapons.CurrentWeapon);
            Assert.False(Shop.WeaponHandlers[1].gameObject.activeSelf);
            Assert.Null(Shop.WeaponHandlers[1].Holder);
        }
    }
}
