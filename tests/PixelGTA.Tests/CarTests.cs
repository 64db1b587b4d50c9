/*
 * These tests play the Main and Example scenes to check the car: getting in and out, which swaps
 * the active controls, the radio clip and the body the HP bar follows. They also check the damage
 * stages from smoke through fire to explosion and the removal that follows. Further cases cover a
 * pooled car coming back whole, the Example scene's Split, and HPHandler's fire timing. Damage and
 * fire are applied directly through HPHandler.DealDamage and SetOnFire between the scripted Play
 * steps, and the results are read from components and from the text Play returns.
 */
using System.Linq;
using PixelGTA.Scripts;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace PixelGTA.Tests
{
    public class CarTests : GameTest
    {
        [Fact]
        public void GetInDriveWithThePedalsAndGetOutSwapsControlsAndMusic()
        {
            Host.LoadScene("Main");
            var radio = Find<AudioSource>("Radio");
            // Walking right for a second reaches the car; once inside, the player object is
            // inactive and the Attack button gives way to Gas.
            Play("wait 0.2", "axis Horizontal 1", "wait 1", "axis Horizontal 0", "click GetInCar", "wait 0.1");
            Assert.False(Find("Player").activeSelf);
            Assert.False(Find("Attack").activeSelf);
            Assert.True(Find("Gas").activeSelf);
            // The clip is kept so the test can check that 30 s of driving later the radio plays a
            // different Radio clip.
            var clip = radio.clip;
            Assert.StartsWith("Radio", clip.name);
            // In the car the HP bar follows the car, not the person left on foot.
            Find<HPHandler>("Player").DealDamage(50, DamageType.Person);
            // The person's 50 damage leaves HP3 green because the bar follows the car, while the
            // car's 60 turns HP4 gray.
            Assert.Equal(Color.green, Find<Image>("HP3").color);
            Find<HPHandler>("PlayerCar").DealDamage(60, DamageType.Person);
            Assert.Equal(Color.gray, Find<Image>("HP4").color);

            // Gas for 2 s and then Left for 0.5 s are expected to carry the car past z 15, with
            // its yaw between 270 and 350.
            Play("down Gas", "wait 2", "down Left", "wait 0.5", "up Left", "up Gas");
            var car = Find("PlayerCar").transform;
            Assert.True(car.position.z > 15);
            Assert.True(car.eulerAngles.y > 270 && car.eulerAngles.y < 350);
            Play("wait 30");
            Assert.StartsWith("Radio", radio.clip.name);
            Assert.NotEqual(clip, radio.clip);

            Play("click Exit", "wait 0.1");
            Assert.True(Find("Player").activeSelf);
            // With precision 1, Assert.Equal rounds both x values to one decimal place, so the
            // player must stand at the car's ExitPoint to within that rounding.
            Assert.Equal(car.Find("ExitPoint").position.x, Find("Player").transform.position.x, 1);
            Assert.True(Find("Attack").activeSelf);
            Assert.False(Find("Gas").activeSelf);
            Assert.Equal("Background", radio.clip.name);

            // A car that explodes under the player ends the game.
            Play("click GetInCar", "wait 0.1");
            Find<HPHandler>("PlayerCar").DealDamage(300, DamageType.Person);
            Assert.True(Find("DeathCanvas").activeSelf);
        }

        [Fact]
        public void DamagedCarSmokesThenBurnsSetsPeopleAlightAndExplodes()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            var car = Find<CarMoveHandler>("PlayerCar");
            var hp = car.GetComponent<HPHandler>();
            var bystander = Find("Bystander");
            bystander.transform.position = new Vector3(6, 0, 3);
            // 110 damage reaches only the smoke stage: the Smoke under Fire reports playing while
            // Fire and Glow stay stopped.
            hp.DealDamage(110, DamageType.Person);
            Assert.EndsWith(" playing", Play("where PlayerCar/Fire/Smoke").TrimEnd());
            Assert.False(car.Fire.isPlaying || car.Glow.isPlaying);
            // Turning the camera one way for 0.24 s is expected to pause the smoke, and the same
            // turn back resumes it.
            Play("axis Mouse X 1", "wait 0.24", "axis Mouse X 0", "wait 0.1");
            Assert.True(car.Smoke.isPaused);
            Play("axis Mouse X -1", "wait 0.24", "axis Mouse X 0", "wait 0.1");
            Assert.True(car.Smoke.isPlaying);

            // At 210 damage in total the fire stage starts, with Fire and Glow playing together.
            hp.DealDamage(100, DamageType.Person);
            Assert.True(car.Fire.isPlaying && car.Glow.isPlaying);
            Play("wait 0.6");
            Assert.InRange(car.Fire.startSize, 0.85f, 0.95f);
            bystander.transform.position = new Vector3(6, 0, 8);
            Play("wait 5");
            // Over the 5 s wait the bystander, now at (6,0,8), loses 20 and the burning car drops
            // to 40.
            Assert.Equal(80, bystander.GetComponent<HPHandler>().HP);
            Assert.Equal(40, hp.HP);

            // 3.5 s later the car is at 0: it has exploded, sits above y 0.1 and its model has
            // turned gray.
            Play("wait 3.5");
            Assert.Equal(0, hp.HP);
            Assert.True(car.transform.position.y > 0.1f);
            Assert.Equal(Color.gray, car.transform.Find("Model").GetComponent<Renderer>().material.color);
            // The person left in its trigger gets no exit message from the removed car.
            bystander.transform.position = new Vector3(3, 0, 3.2f);
            Assert.DoesNotContain("Error", Play("wait 10"));
            // Assert.False here relies on Object's bool conversion, which turns false once the car
            // is destroyed.
            Assert.False(car);

            // An exploded pooled car comes out of its pool again whole: not burning, on its agent, able to burn.
            var cars = Find<ReusableGameObject>("Cars");
            var pooled = Find<CarMoveHandler>("Car0");
            // 300 damage explodes Car0 before it goes back to the pool and is spawned again at
            // (30,0,-30).
            pooled.GetComponent<HPHandler>().DealDamage(300, DamageType.Person);
            cars.Despawn(pooled.gameObject);
            cars.Spawn(new Vector3(30, 0, -30), -1, null, false, pooled.gameObject);
            Assert.False(pooled.Smoke.isPlaying || pooled.Glow.isPlaying || pooled.Fire.isPlaying);
            Assert.True(pooled.GetComponent<NavMeshAgent>().isOnNavMesh);
            // The same 110 that made the player's car smoke does so here, so the respawned car's
            // damage stages start over.
            pooled.GetComponent<HPHandler>().DealDamage(110, DamageType.Person);
            Assert.True(pooled.Smoke.isPlaying);

            // The Example scene's Split breaks its car's quad into two falling triangles, with the blast.
            // Their meshes go with the model and with each triangle.
            Host.LoadScene("Example");
            // The quad's mesh is held so the test can check afterwards that Split destroyed it
            // along with the Model.
            var quad = Find<MeshFilter>("Model").mesh;
            Play("click Split", "wait 1");
            var triangle = Find<MeshFilter>("Triangle 1").mesh;
            Assert.True(Find("Triangle 1").transform.position.y < 0);
            Assert.Empty(Host.FindAll("Model"));
            Assert.False(quad);
            Assert.True(Find<ParticleSystem>("Blast").isPlaying);
            // Ten seconds on, the other triangle and the SplitCar are gone and this triangle's
            // mesh is destroyed too.
            Play("wait 10");
            Assert.Empty(Host.FindAll("Triangle 0").Concat(Host.FindAll("SplitCar")));
            Assert.False(triangle);
        }

        [Fact]
        public void FireBurnsEachSecondANewFireReplacesItAndRefreshPutsItOut()
        {
            Host.LoadScene("Main");
            var hp = Find<HPHandler>("Bystander");
            // Starting from 100, the 2.5 s wait covers two whole seconds, and the expected 80
            // matches two burns of 10.
            hp.SetOnFire(10, 10);
            Play("wait 2.5");
            Assert.Equal(80, hp.HP);
            // If the first fire still burned, the next 3 s would cost 30 more than this one; the
            // expected 50, exactly 30 below 80, shows the new fire replaced the old.
            hp.SetOnFire(30, 1);
            Play("wait 3");
            Assert.Equal(50, hp.HP);

            hp.SetOnFire(10, 5);
            Play("wait 1.5");
            // After one burn of 10 the bystander would be at 40; the expected 100 after 5 more
            // seconds means Refresh restores full HP and stops the remaining burns.
            hp.Refresh();
            Play("wait 5");
            Assert.Equal(100, hp.HP);
        }
    }
}
