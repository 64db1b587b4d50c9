/*
 * Checks the world's pooled objects and AI: pedestrians and cars spawning out of view, roaming and
 * being taken back when far, cops hunting the player only while stars are up, a driver leaving the
 * car to fight and returning, the pool's cap and reuse, and waypoint route building. Spawned finds
 * a pool's live objects by the SpawnHandler whose Holder is that pool.
 */
using System;
using System.Linq;
using PixelGTA.Scripts;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;
using Xunit;

namespace PixelGTA.Tests
{
    public class WorldTests : GameTest
    {
        private static GameObject[] Spawned(string pool)
        {
            var holder = Find<ReusableGameObject>(pool);
            // FindObjectsOfType skips inactive objects, so only objects the pool currently has out
            // are returned.
            return UnityEngine.Object.FindObjectsOfType<SpawnHandler>().Where(s => s.Holder == holder).Select(s => s.gameObject).ToArray();
        }

        [Fact]
        public void PeopleAndCarsRoamOutOfViewAndGoBackWhenFar()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            var people = Spawned("Pedestrians");
            var cars = Spawned("Cars");
            Assert.NotEmpty(people);
            Assert.Equal(2, cars.Length);
            // The camera looks ahead (+z) from behind the player: nothing appears in front of it.
            Assert.All(people.Concat(cars), go => Assert.True(go.transform.position.z < -6));
            var start = cars.Select(c => c.transform.position).ToArray();
            Play("wait 3");
            // Each car must travel more than 8 units in 3 seconds.
            Assert.All(cars.Zip(start), p => Assert.True(Vector3.Distance(p.First.transform.position, p.Second) > 8));

            // A person killed and taken back by its pool walks its route again when handed out.
            var man = people[0];
            var at = man.transform.position;
            man.GetComponent<HPHandler>().DealDamage(100, DamageType.Person);
            Play("wait 0.2");
            // Passing the dead man's own object to Spawn hands that same person out again at his
            // old position.
            Find<ReusableGameObject>("Pedestrians").Spawn(at, -1, null, false, man);
            Play("wait 6");
            Assert.True(man.GetComponentInChildren<AIController>().isActiveAndEnabled);
            // Six seconds after being handed out, his AI is enabled again and he has walked more
            // than a unit away.
            Assert.True(Vector3.Distance(man.transform.position, at) > 1);

            // With the player 200 units away every spawned object is far, so each pool must take
            // back all of them.
            Find("Player").transform.position = new Vector3(200, 0, 0);
            Play("wait 1.5");
            Assert.All(people.Concat(cars), go => Assert.False(go.activeSelf));
            Assert.Equal(0, Find<ReusableGameObject>("Pedestrians").ActiveGameObjects);
            Assert.Equal(0, Find<ReusableGameObject>("Cars").ActiveGameObjects);
        }

        [Fact]
        public void CopsHuntAndShootThePlayerOnlyWhileStarsAreUp()
        {
            Host.LoadScene("Main");
            var hp = Find<HPHandler>("Player");
            // Ten seconds with no stars leave the player at full 100 HP.
            Play("wait 10");
            Assert.Equal(100, hp.HP);
            GameData.StarStatus = 1200;
            Assert.Equal(CopsBehaviour.Searching, GameData.CopsBehaviour);
            // A searching cop finds the player standing straight ahead of it at its next look
            // (pedestrians taken away, as they walk the same routes and would stand between).
            var pedestrians = Find<ReusableGameObject>("Pedestrians");
            // A cap of 0 plus despawning those already out keeps any pedestrian from spawning back
            // in.
            pedestrians.MaxGameObjectsOnScene = 0;
            Array.ForEach(Spawned("Pedestrians"), man => pedestrians.Despawn(man));
            var cop = UnityEngine.Object.FindObjectsOfType<AIController>().First(ai => ai.Person && ai.Person.Type == PersonType.Cop);
            Play("wait 0.96");
            // The player is placed 3 units straight ahead of the cop.
            hp.transform.position = cop.Person.transform.position + cop.Person.transform.forward * 3;
            Play("wait 0.1");
            Assert.Equal(hp.transform, cop.Target);
            // Fifteen seconds of hunting must cost the player some HP.
            Play("wait 15");
            Assert.True(hp.HP < 100);
        }

        [Fact]
        public void ADriverWhoGotOutToFightWalksBackFromTheExitSideAndDrivesOn()
        {
            Host.LoadScene("Main");
            Play("wait 0.2");
            var car = Spawned("Cars")[0].GetComponent<VehicleMoveHandler>();
            var driver = car.Driver;
            // The enemy stands beyond the ExitPoint's side, so the driver comes back from the outside.
            var enemy = Find("Bystander");
            // Rotating (-15, 0, 0) by the car's rotation puts the enemy 15 units to the car's
            // local left.
            enemy.transform.position = car.transform.position + car.transform.rotation * new Vector3(-15, 0, 0);
            // Damage with the enemy as source is what makes the driver get out and turn on him.
            car.GetComponent<HPHandler>().DealDamage(10, DamageType.Person, enemy.transform);
            Play("wait 3");
            Assert.True(driver.gameObject.activeSelf);
            // Disabling the enemy ends the fight, so the driver must get back in (his object
            // inactive) and the car drive over 5 units on.
            enemy.SetActive(false);
            var stop = car.transform.position;
            Play("wait 5");
            Assert.False(driver.gameObject.activeSelf);
            Assert.True(Vector3.Distance(stop, car.transform.position) > 5);
        }

        [Fact]
        public void PoolStopsAtItsCapReusesAndRefreshesWhatComesBack()
        {
            var pool = new GameObject("Pool").AddComponent<ReusableGameObject>();
            // The pool's only child, with an HPHandler, is the single item it can hand out.
            new GameObject("Item").AddComponent<HPHandler>().transform.SetParent(pool.transform);
            pool.MaxGameObjectsOnScene = 1;
            var item = pool.Spawn(Vector3.one);
            Assert.True(item.activeSelf);
            Assert.Equal(Vector3.one, item.transform.position);
            // With a cap of 1 a second spawn is refused with null.
            Assert.Null(pool.Spawn(Vector3.zero));

            item.GetComponent<HPHandler>().DealDamage(30, DamageType.Person);
            pool.Despawn(item);
            // A second despawn of the same item must not take the active count below 0.
            pool.Despawn(item);
            Assert.False(item.activeSelf);
            Assert.Equal(0, pool.ActiveGameObjects);
            // Despawning restores the item's HP from 70 back to 100.
            Assert.Equal(100, item.GetComponent<HPHandler>().HP);
            Assert.NotNull(pool.Spawn(Vector3.zero));
            // Only one item can be out again after reuse.
            Assert.Null(pool.Spawn(Vector3.zero));
        }

        [Fact]
        public void RouteGoesOnRatherThanBackAndFailsAtADeadEnd()
        {
            WayPoint Point(string name, float x) => new GameObject(name) { transform = { position = new Vector3(x, 0, 0) } }.AddComponent<WayPoint>();
            // A at x 0, B at 10 and C at 30, linked A to B, B to A and C, C to B, so B is the only
            // fork.
            WayPoint a = Point("A", 0), b = Point("B", 10), c = Point("C", 30);
            a.Waypoints.Add(b);
            b.Waypoints.AddRange(new[] { a, c });
            c.Waypoints.Add(b);
            var tracker = new GameObject("Walker").AddComponent<WayPointTracker>();
            // On at B (not back to C), back only where A offers no other way.
            Assert.Equal(new[] { c, b, a, b }, tracker.CreateRoute(c, 4));
            Assert.Equal(30, tracker.GetRouteLength(5));

            var end = Point("End", 50);
            // A point with no links cannot start a route, and CreateRoute throws a
            // NullReferenceException naming that point.
            var error = Assert.Throws<NullReferenceException>(() => tracker.CreateRoute(end));
            Assert.Equal("Deadend at End", error.Message);
        }
    }
}
