// Attack with each weapon, reload, and deaths with their loot, played on the Main scene.
using System.Linq;
using PixelGTA.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PixelGTA.Tests
{
    public class CombatTests : GameTest
    {
        /// <summary>
        /// Loads Main holding the given weapon (bought ones: Pistol; all: Pistol, Automat, Bazooka, Sword),
        /// with no pedestrians roaming into the line of fire and a pistol that never strays.
        /// </summary>
        private static GunHandler LoadMain(int weapon = 0, bool allBought = false)
        {
            // Resources.Load gives null when DefaultWeapons is missing, and reading .text then
            // throws; both prefs are written before LoadScene so the scene starts with them.
            if (allBought)
            {
                PlayerPrefs.SetString("Weapons", (Resources.Load("DefaultWeapons") as TextAsset).text.Replace("false", "true"));
            }
            PlayerPrefs.SetInt("CurrentWeaponID", weapon);
            Host.LoadScene("Main");
            Find<ReusableGameObject>("Pedestrians").MaxGameObjectsOnScene = 0;
            var pistol = Gun("Pistol");
            pistol.Accuracy = 0;
            return pistol;
        }

        /// <summary>
        /// First throws InvalidOperationException when no object of that name is active in the
        /// hierarchy, failing the test instead of returning null.
        /// </summary>
        private static GameObject Active(string name)
        {
            return Host.FindAll(name).First(item => item.activeInHierarchy);
        }

        /// <summary>
        /// Passes within 0.01, and the failure message prints both points through Vector3.ToString.
        /// </summary>
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " expected, but " + actual);
        }

        /// <summary>
        /// Weapons are looked up by name as direct children of Player, so this reads a gun whether
        /// or not it is the one held.
        /// </summary>
        private static GunHandler Gun(string name)
        {
            return Find("Player").transform.Find(name).GetComponent<GunHandler>();
        }

        [Fact]
        public void PistolHitsWithAnImpactUsesAmmoAndTheCrossTurnsRedOverTheTargetShowingItsHP()
        {
            LoadMain();
            Play("wait 0.2");
            // The crosshair is red from the start, and the 0.04 s mouse turn below is expected to
            // make it black.
            Assert.Equal(Color.red, Find<Image>("CrossUp").color);
            Play("click Attack", "wait 0.52");
            // The pistol, set never to stray, is expected to put its Impact at (0,1.65,11.7).
            Near(new Vector3(0, 1.65f, 11.7f), Active("Impact").transform.position);
            Play("wait 1", "click Attack", "wait 1");
            // Two hits take the bystander from 100 to 80 and the magazine from 12 to 10, with the
            // reserve still 24; at 80 the enemy bar shows HP3 red and HP4 gray.
            Assert.Equal(80, Find<HPHandler>("Bystander").HP);
            Assert.Contains("Bullets: 10/24", Play("show"));
            Assert.Equal(Color.red, Find<Image>("EnemyHP3").color);
            Assert.Equal(Color.gray, Find<Image>("EnemyHP4").color);
            Play("axis Mouse X 1", "wait 0.04", "axis Mouse X 0", "wait 0.1");
            Assert.Equal(Color.black, Find<Image>("CrossUp").color);
            Assert.False(Find("EnemyHP0").activeSelf);
        }

        [Fact]
        public void BazookaFiresARocketThatExplodesAndHurtsTheBystander()
        {
            // Weapon index 2 is the bazooka; its one shot empties the magazine and leaves 4 in
            // reserve.
            LoadMain(2, true);
            Play("wait 0.2", "click Attack", "wait 0.6");
            Assert.Contains("Bullets: 0/4", Play("show"));
            var rocket = Active("Rocket");
            // A blast effect on the rocket, whose particles its explosion scales.
            var blast = new GameObject("Blast").AddComponent<ParticleSystem>();
            // With worldPositionStays false the new object keeps its zero local position, so the
            // blast sits at the rocket's origin.
            blast.transform.SetParent(rocket.transform, false);
            Assert.InRange(rocket.transform.position.z, 1, 11);
            Play("wait 0.8");
            // By this point the rocket has exploded: its Bomb child is off, the blast size is
            // recorded, and the bystander is hurt but alive.
            Assert.False(rocket.transform.Find("Bomb").gameObject.activeSelf);
            var first = blast.startSize;
            Assert.InRange(Find<HPHandler>("Bystander").HP, 1, 99);
            Play("wait 1");
            Assert.False(rocket.activeSelf);

            // Fired on until its pool hands the same rocket out again, its blast is no bigger.
            Play("click Reload", "wait 1.1", "click Attack", "wait 2.5", "click Reload", "wait 1.1", "click Attack", "wait 1.5");
            // The reused rocket's blast must lie between 1 and the first size, so repeated
            // explosions do not keep growing it.
            Assert.InRange(blast.startSize, 1, first);
        }

        [Fact]
        public void SwordCastsABoxThatReachesOnlyCloseAndTheGrenadeShowsItsTrace()
        {
            LoadMain(3, true);
            // From the starting spot the sword's box reaches nothing, so no Hit! appears; after 2
            // s of walking forward the same attack hits.
            var played = Play("wait 0.2", "click Attack", "wait 1.1");
            Assert.DoesNotContain("Hit!", played);
            Assert.DoesNotContain("Error", played);
            Play("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 0.3");
            Assert.Contains("Hit!", Play("click Attack", "wait 0.6"));

            var thrower = Find("Thrower").transform;
            // The Thrower's Grenade draws its throw as a LineRenderer trace of 20 points,
            // beginning at the ShootPosition.
            var trace = thrower.Find("Grenade").GetComponent<LineRenderer>();
            var hand = thrower.Find("ShootPosition").position;
            Assert.Equal(20, trace.positionCount);
            Near(hand, trace.GetPosition(0));
            // Precision 2 compares both values rounded to two decimals, so float error in the
            // offset of the last point from the hand does not fail against 11.4 and 10.65.
            var rise = trace.GetPosition(19) - hand;
            Assert.Equal(11.4f, rise.x, 2);
            Assert.Equal(10.65f, rise.y, 2);
        }

        [Fact]
        public void ReloadFillsTheMagazineFromTheReserve()
        {
            LoadMain();
            // Two shots from 12/24 leave 10/24, and the reload moves the 2 missing rounds, giving
            // 12/22.
            Play("wait 0.2", "click Attack", "wait 1.1", "click Attack", "wait 1.1");
            Assert.Contains("Bullets: 10/24", Play("show"));
            Play("click Reload", "wait 1.1");
            Assert.Contains("Bullets: 12/22", Play("show"));

            // The Thrower's grenade loads its whole reserve; with none left there is nothing to reload.
            var grenade = Find("Thrower").GetComponentInChildren<ProjectileHandler>();
            // With the reserve set to 2, a reload through the Thrower's PersonHandler is expected
            // to leave 2 loaded and 0 in reserve, after which Reload reports false.
            grenade.TotalAmmunition = 2;
            Find<PixelGTA.Scripts.ThirdPerson.PersonHandler>("Thrower").StartReload();
            Play("wait 1.1");
            Assert.Equal(new[] { 2, 0 }, new[] { grenade.CurrentAmmunition, grenade.TotalAmmunition });
            Assert.False(grenade.Reload());
        }

        [Fact]
        public void AKilledPersonLeavesADummyMoneyAndAmmoThatThePlayerPicksUp()
        {
            LoadMain();
            // 95 environment damage leaves 5 of 100, so a single pistol hit of 10 kills.
            Find<HPHandler>("Bystander").DealDamage(95, DamageType.Enviroment);
            Play("wait 0.2", "click Attack", "wait 0.7");
            Assert.False(Find("Bystander").activeSelf);
            // The Dummy lies where the bystander stood, at z 12, just above the ground.
            Near(new Vector3(0, 0.05f, 12), Active("Dummy").transform.position);
            // FindAll can also return inactive pooled copies, so only an active Pickable is taken;
            // p && relies on Object's bool conversion.
            var money = Host.FindAll("Money").Select(m => m.GetComponent<Pickable>()).First(p => p && p.gameObject.activeSelf);
            var ammo = Active("PistolAmmo").GetComponent<Pickable>();
            Assert.Equal(100, money.Resource);
            Assert.Equal(5, ammo.Resource);
            Assert.Equal(WeaponHandler.WeaponType.Pistol, ammo.WeaponType);

            // Walking 3 s over the loot adds 100 to the score and 5 to the reserve: 12 less one
            // shot leaves 11 loaded, and 24 plus 5 makes 29.
            Play("axis Vertical 1", "wait 3", "axis Vertical 0");
            var screen = Play("show");
            Assert.Contains("Score: 100", screen);
            Assert.Contains("Bullets: 11/29", screen);
            Assert.False(money.gameObject.activeSelf);

            // The Thrower, holding a grenade, leaves its loot too, and the gun that killed it fires on.
            var thrower = Find("Thrower");
            // The Thrower is moved 8 ahead of the player and left with 5 HP, so the next shot
            // kills it.
            thrower.transform.position = Find("Player").transform.position + new Vector3(0, 0, 8);
            thrower.GetComponent<HPHandler>().DealDamage(95, DamageType.Enviroment);
            Play("click Attack", "wait 1.1");
            Assert.False(thrower.activeSelf);
            // A deactivated object's transform can still be read, so the Thrower's last place is
            // where the Dummy is checked.
            Near(thrower.transform.position, Active("Dummy").transform.position);
            Assert.Equal(WeaponHandler.WeaponType.Projectile, Active("GrenadeAmmo").GetComponent<Pickable>().WeaponType);
            // This shot takes the magazine from 10 to 9, and the reserve stays at 29.
            Play("click Attack", "wait 1.1");
            Assert.Contains("Bullets: 9/29", Play("show"));
        }

        [Fact]
        public void APlayerKilledHoldingTheSwordLeavesADummyAndSeesTheDeathScreen()
        {
            LoadMain(3, true);
            Play("wait 0.2");
            // 100 Person damage kills the player holding the sword (index 3), whose Dummy is then
            // expected at (0,0.05,0).
            Find<HPHandler>("Player").DealDamage(100, DamageType.Person);
            Play("wait 0.2");
            Assert.False(Find("Player").activeSelf);
            Near(new Vector3(0, 0.05f, 0), Active("Dummy").transform.position);
            Assert.True(Find("DeathCanvas").activeSelf);
        }

        [Fact]
        public void GunReloadMovesWhatFitsFromTheReserveAndTheMagazineKeepsToItsCapacity()
        {
            var pistol = LoadMain();
            Play("wait 0.2");
            // A full magazine of 12 has nothing to take, so Reload returns false and nothing
            // moves.
            Assert.False(pistol.Reload());
            Assert.Equal(new[] { 12, 24 }, new[] { pistol.CurrentAmmunition, pistol.TotalAmmunition });

            pistol.CurrentAmmunition = 5;
            // From 5, the 7 missing rounds come out of 24, leaving 12/17.
            Assert.True(pistol.Reload());
            Assert.Equal(new[] { 12, 17 }, new[] { pistol.CurrentAmmunition, pistol.TotalAmmunition });

            pistol.CurrentAmmunition = 5;
            pistol.TotalAmmunition = 3;
            // With only 3 in reserve, 5 plus 3 gives 8/0; Reload returns true because it moved
            // some, then false once the reserve is empty.
            Assert.True(pistol.Reload());
            Assert.Equal(new[] { 8, 0 }, new[] { pistol.CurrentAmmunition, pistol.TotalAmmunition });
            Assert.False(pistol.Reload());
            Assert.Contains("Bullets: 8/0", Play("show"));

            // The setter clamps to the capacity of 12.
            pistol.CurrentAmmunition = 50;
            Assert.Equal(12, pistol.CurrentAmmunition);
            // The test expects -3 to count as an empty magazine: Attack fails, and right after it
            // 12 have moved from the reserve of 30, leaving 12/18.
            pistol.CurrentAmmunition = -3;
            pistol.TotalAmmunition = 30;
            Assert.False(pistol.Attack(Vector3.forward));
            Assert.Equal(new[] { 12, 18 }, new[] { pistol.CurrentAmmunition, pistol.TotalAmmunition });
        }

        [Fact]
        public void PickablesGoOnlyToThePlayerAndAmmoOnlyToItsWeaponType()
        {
            LoadMain(0, true);
            Play("wait 0.2");
            // Money spawned 12 ahead, where the bystander stands, is not taken by it: the money
            // stays active and Points stays 0.
            var money = GameData.GetHolder("Money").Spawn(new Vector3(0, 0.9f, 12)).GetComponent<Pickable>();
            money.Resource = 300;
            // Automat ammo spawned at the player's spot is picked up even though the pistol is
            // held: the Automat reserve rises by 7 to 67, while the Pistol's stays at 24.
            var ammo = GameData.GetHolder("Automat").Spawn(new Vector3(0, 0.9f, 0)).GetComponent<Pickable>();
            ammo.Resource = 7;
            ammo.WeaponType = WeaponHandler.WeaponType.Automat;
            Play("wait 0.2");
            Assert.True(money.gameObject.activeSelf);
            Assert.Equal(0, GameData.Points);
            Assert.False(ammo.gameObject.activeSelf);
            Assert.Equal(67, Gun("Automat").TotalAmmunition);
            Assert.Equal(24, Gun("Pistol").TotalAmmunition);
        }
    }
}
