/*
 * Every 1.1 seconds, finds waypoint-layer colliders within Radius of this object and tells each
 * one's SpawnPoint to start spawning. SpawnHandler reads Radius to despawn distant objects.
 */
using System.Collections;
using UnityEngine;

namespace PixelGTA.Scripts
{
	public class SpawnController : MonoBehaviour
	{
		private Camera _cam;

		public float Radius { get; private set; }

		private void Start()
		{
			_cam = Camera.main;
			// A far clip plane of 100 gives a radius of 110.
			Radius = 1.1f * _cam.farClipPlane;
			StartCoroutine(Spawn());
		}

		private IEnumerator Spawn()
		{
			while (true)
			{
				yield return new WaitForSeconds(0.1f);
				Collider[] cols = Physics.OverlapSphere(transform.position, Radius, StaticMethods.WayPointLayerMask);
				for (int i = 0; i < cols.Length; i++)
				{
					var sp = cols[i].GetComponent<SpawnPoint>();
					sp.StartSpawn(true);
				}
				yield return new WaitForSeconds(1);
			}
		}
	}
}
