/*
 * Checks the wanted level: a shot at a person raising the star status past a star, with the search
 * events and pool caps that follow, and the status draining back below it. It also checks that
 * HPHandler signals death only once and keeps HP at zero.
 */
using PixelGTA.Scripts;
using UnityEngine;
using Xunit;

namespace PixelGTA.Tests
{
    public class WantedTests : GameTest
    {
        private int _started, _stopped;

        /// <summary>
        /// Counts start-search events; the handlers are taken off in the finally block because the
        /// events are static on GameData and would otherwise outlive the test.
        /// </summary>
        private void Started()
        {
            _started++;
        }

        private void Stopped()
        {
            _stopped++;
        }

        [Fact]
        public void ShootingAPersonRaisesTheStarsCapsAndSearchAndTheStatusDrainsThemAway()
        {
            Host.LoadScene("Main");
            foreach (var gun in Find("Player").GetComponentsInChildren<GunHandler>(true))
            {
                // Every gun the player carries, inactive ones included, gets the same Accuracy
                // before the shot.
                gun.Accuracy = 0;
            }
            Play("wait 0.2");
            // 495 sits just below 500, so a single hit worth 10 takes it to 505 and across to one
            // star.
            GameData.StarStatus = 495;
            GameData.StartSearchForPlayer += Started;
            GameData.StopSearchForPlayer += Stopped;
            try
            {
                Assert.Contains("Message: 1 STAR\n", Play("click Attack", "wait 0.6", "show"));
                Assert.Equal(505, GameData.StarStatus);
                Assert.Equal(1, _started);
                Assert.Equal(3, GameData.GetHolder("Cops").MaxGameObjectsOnScene);
                Assert.Equal(3, GameData.GetHolder("Pedestrians").MaxGameObjectsOnScene);

                Assert.Contains("Message: 0 STARS\n", Play("wait 1.5", "show"));
                // After 1.5 more seconds the status has fallen by 40 to 465, below the star, which
                // fires the stop event once.
                Assert.Equal(465, GameData.StarStatus);
                Assert.Equal((1, 1), (_started, _stopped));
                Assert.Equal(1, GameData.GetHolder("Cops").MaxGameObjectsOnScene);
                Assert.Equal(6, GameData.GetHolder("Pedestrians").MaxGameObjectsOnScene);
            }
            finally
            {
                GameData.StartSearchForPlayer -= Started;
                GameData.StopSearchForPlayer -= Stopped;
            }
        }

        [Fact]
        public void DeathComesOnceAndHPStaysAtZero()
        {
            Host.LoadScene("Main");
            var hp = Find<HPHandler>("Bystander");
            var deaths = 0;
            hp.Death += () => deaths++;
            // One hit of 60 does not kill the bystander; the second does, and the third adds no
            // second death and keeps HP at 0.
            hp.DealDamage(60, DamageType.Person);
            Assert.Equal(0, deaths);
            hp.DealDamage(60, DamageType.Person);
            hp.DealDamage(60, DamageType.Person);
            Assert.Equal(1, deaths);
            Assert.Equal(0, hp.HP);
        }
    }
}
