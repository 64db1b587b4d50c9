/*
 * Spawn location that, when switched on, waits for the end of the frame and spawns one object from
 * the first pool of its Type that has room. It skips this when its collider is in the main
 * camera's view, then stays busy for Cooldown seconds. Objects spawned without an AIController get
 * an AI spirit child from the AISpirits pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PixelGTA.Scripts
{
	public class SpawnPoint : MonoBehaviour
	{
		public float Cooldown = 2;
		public ReusableGameObject.ReusableObjectType Type;
		private Camera _cam;
		private Collider _col;
		private List<ReusableGameObject> _holders;
		private bool _switcher;

		public bool Visible
		{
			get
			{
				Plane[] planes = GeometryUtility.CalculateFrustumPlanes(_cam);
				return GeometryUtility.TestPlanesAABB(planes, _col.bounds);
			}
		}

		public void StartSpawn(bool switcher)
		{
			// Calls that repeat the current value are ignored. Respawn clears _switcher after the
			// cooldown, so the next StartSpawn(true) from SpawnController runs again.
			if (_switcher == switcher) return;
			if (switcher) StartCoroutine(Respawn());
			else StopAllCoroutines();
			_switcher = switcher;
		}

		private void Start()
		{
			_holders = GameData.GetHolders(Type);
			_cam = Camera.main;
			_col = GetComponent<Collider>();
		}

		private void Spawn()
		{
			if (Visible) return;

			GameObject go = null;
			// Stops at the first pool that returns an object. A pool at its cap returns null, so
			// the next one is tried.
			for (int i = 0; i < _holders.Count && (go == null); i++)
			{
				go = _holders[i].Spawn(transform.position);
			}

			if (go == null || go.GetComponentInChildren<ThirdPerson.AIController>()) return;
			var spirits = GameData.GetHolder("AISpirits");
			var aigo = spirits.Spawn(transform.position, -1, go.transform);
			aigo.name = "AISpirit";
			if (Type == ReusableGameObject.ReusableObjectType.Vehicle)
				aigo.GetComponent<ThirdPerson.AIController>().SlowDownBeforeTurn = true;
		}

		private IEnumerator Respawn()
		{
			yield return new WaitForEndOfFrame();
			Spawn();
			yield return new WaitForSeconds(Cooldown);
			_switcher = false;
		}
	}
}
