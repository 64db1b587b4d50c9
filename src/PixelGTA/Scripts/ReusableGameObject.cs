/*
 * Object pool for one kind of object. A GameObjectHolder built over this transform stores parked
 * instances. Spawn takes one out and counts it as active, and Despawn parks it again, refreshes
 * its IRefreshable parts and uncounts it. Spawned objects with a SpawnHandler get this pool as
 * their Holder so they can return themselves, and a positive lifetime schedules an automatic
 * despawn.
 */
using System.Collections;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;

namespace PixelGTA.Scripts
{
	[ExecuteInEditMode]
	[System.Serializable]
	public class ReusableGameObject : MonoBehaviour
	{
		public enum ReusableObjectType : byte
		{
			Pedestrian,
			Vehicle,
			Effect,
			None
		}

		[SerializeField]
		private int _activeGameObjects;
		[SerializeField]
		private GameObjectHolder _gameObjectHolder;
		[SerializeField]
		private int _maxGameObjectsOnScene;
		private bool _started;

		public ReusableObjectType Type;

		public int ActiveGameObjects
		{
			get { return _activeGameObjects; }
			// Clamped at zero, so extra despawns never push the count below zero.
			private set { _activeGameObjects = value < 0 ? 0 : value; }
		}

		public int MaxGameObjectsOnScene
		{
			get { return _maxGameObjectsOnScene; }
			// Any negative cap becomes -1, which Spawn treats as unlimited.
			set { _maxGameObjectsOnScene = value < 0 ? -1 : value; }
		}

		public GameObjectHolder ObjectHolder
		{
			get
			{
				// Starts lazily, so calls made before Unity runs Start still find a holder.
				if (!_started) Start();
				return _gameObjectHolder;
			}
			private set { _gameObjectHolder = value; }
		}

		private void Start()
		{
			ObjectHolder = new GameObjectHolder(transform);
			tag = "Holder";
			_started = true;
		}

		private void OnValidate()
		{
			// Re-runs the setter so inspector edits are clamped. It is skipped before Start.
			if (!_started) return;
			MaxGameObjectsOnScene = _maxGameObjectsOnScene;
		}

		private void Reset()
		{
			Start();
		}

		public GameObject Spawn(Vector3 position, float lifetime = -1, Transform parent = null,
			bool worldPositionStays = false, GameObject child = null)
		{
			// Refuses once the cap is reached. For example, a cap of 3 with 3 active returns null,
			// and a cap of 0 always refuses.
			if (ActiveGameObjects >= MaxGameObjectsOnScene && MaxGameObjectsOnScene != -1) return null;

			var go = child == null
				? ObjectHolder.RemoveFirstChild(position, parent, worldPositionStays)
				: ObjectHolder.RemoveChild(child, position, parent, worldPositionStays);

			// Lets the object despawn itself later through its Holder.
			var sp = go.GetComponent<SpawnHandler>();
			if (sp) sp.Holder = this;

			ActiveGameObjects++;
			if (lifetime > 0) StartCoroutine(DespawnCoroutine(go, lifetime, worldPositionStays));
			return go;
		}

		public GameObject SpawnWithDelay(Vector3 position, float lifetime = -1, float delay = 0, Transform parent = null,
			bool worldPositionStays = false)
		{
			// The object is taken and parked again at once, then the coroutine takes that same
			// instance out after the delay. The caller gets the instance before it is placed.
			var go = Spawn(position, lifetime, parent, worldPositionStays);
			Despawn(go, 0, worldPositionStays);
			StartCoroutine(SpawnCoroutine(position, lifetime, delay, parent, worldPositionStays, go));
			return go;
		}

		private IEnumerator SpawnCoroutine(Vector3 position, float lifetime = -1, float delay = 0, Transform parent = null,
			bool worldPositionStays = false, GameObject child = null)
		{
			yield return new WaitForSeconds(delay);

			Spawn(position, lifetime, parent, worldPositionStays, child);
		}

		private IEnumerator DespawnCoroutine(GameObject go, float time, bool worldPositionStays)
		{
			yield return new WaitForSeconds(time);
			Despawn(go, worldPositionStays);
		}

		public void Despawn(GameObject go, bool worldPositionStays = false)
		{
			// If SetChild returns false, nothing is refreshed and the count stays the same.
			if (!ObjectHolder.SetChild(go, worldPositionStays)) return;
			var ps = go.GetComponentsInChildren<IRefreshable>(true);
			for (int i = 0; i < ps.Length; i++)
			{
				ps[i].Refresh();
			}

			ActiveGameObjects--;
		}

		public void Despawn(GameObject go, float delay, bool worldPositionStays = false)
		{
			if (delay > 0) StartCoroutine(DespawnCoroutine(go, delay, worldPositionStays));
			else Despawn(go, worldPositionStays);
		}
	}
}
