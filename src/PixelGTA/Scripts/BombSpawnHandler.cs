/*
 * Pooled bomb that blows up once, on its first collision or when its HPHandler reports death. It
 * starts the ExplosionWithDamage, hides the _bomb visual for a second, shows it again and hands
 * the object back to its Holder pool.
 */
using System.Collections;
using UnityEngine;

namespace PixelGTA.Scripts
{
	[RequireComponent(typeof(ExplosionWithDamage))]
	[RequireComponent(typeof(HPHandler))]
	public class BombSpawnHandler : SpawnHandler
	{
		[SerializeField]
		private GameObject _bomb;
		private bool _exploding;
		private ExplosionWithDamage _explosion;
		private HPHandler _hp;
		private bool _started;

		public Transform Attacker;
		/// <summary>
		/// OnEnable can run before Start, so Start is called here to set _hp before subscribing.
		/// _exploding is cleared because a pooled bomb is enabled again on each reuse.
		/// </summary>
		private void OnEnable()
		{
			if (!_started) Start();
			_exploding = false;
			_hp.Death += Explode;
		}

		private void OnDisable()
		{
			_hp.Death -= Explode;
		}

		private void Start()
		{
			if (_started) return;
			_explosion = GetComponent<ExplosionWithDamage>();
			_hp = GetComponent<HPHandler>();
			_started = true;
		}

		private void OnCollisionEnter(Collision col)
		{
			Explode();
		}

		private void Explode()
		{
			// Blocks a second trigger, such as death during a collision.
			if (_exploding) return;
			_explosion.StartTicking(0.1f, Attacker);
			StartCoroutine(HideAndShow());
			_exploding = true;
		}

		private IEnumerator HideAndShow()
		{
			_bomb.SetActive(false);
			yield return new WaitForSeconds(1);
			_bomb.SetActive(true);
			Holder.Despawn(gameObject,false);
		}
	}
}
