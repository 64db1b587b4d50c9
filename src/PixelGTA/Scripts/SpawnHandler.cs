/*
 * While enabled with DestroyOfScreen set, checks once a second whether the player is farther than
 * the SpawnController radius and, if so, returns this object to the Holder pool that spawned it.
 */
using System.Collections;
using UnityEngine;

namespace PixelGTA.Scripts
{
	public class SpawnHandler : MonoBehaviour
	{
		private void OnEnable()
		{
			if(DestroyOfScreen) StartCoroutine(DestroyOfScreenCoroutine());
		}

		public ReusableGameObject Holder;
		public bool DestroyOfScreen = true;

		private IEnumerator DestroyOfScreenCoroutine()
		{
			while (true)
			{
				yield return new WaitForSeconds(1);
				float dist = Vector3.Distance(GameData.Player.MoveHandler.transform.position, transform.position);
				if (dist > GameData.SpawnController.Radius)
				{
					Holder.Despawn(gameObject, false);
				}
			}
		}
	}
}
