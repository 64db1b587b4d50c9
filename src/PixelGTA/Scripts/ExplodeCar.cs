/*
 * Blows up a car when Explode is set to true, from code or from the inspector in play mode. The child explosion
 * fires at once, the body is thrown upward and the car controller is disabled. Ten seconds later
 * the car is removed through its pool or destroyed.
 */
using UnityEngine;

namespace PixelGTA.Scripts
{
	public class ExplodeCar : MonoBehaviour
	{
		[SerializeField]
		private bool _explode;

		private ExplosionWithDamage _explosion;

		private Rigidbody _rigidbody;

		private SpawnHandler _spawnHandler;
		public float ExplosionPower = 300000;

		/// <summary>
		/// Gets or sets a value indicating whether explode.
		/// </summary>
		/// <value>
		///   <c>true</c> if explode; otherwise, <c>false</c>.
		/// </value>
		public bool Explode
		{
			get { return _explode; }
			set
			{
				_explode = value;
				if (!_explode)
					return;

				ExplodeObject();
			}
		}

		private void Awake()
		{
			_explosion = GetComponentInChildren<ExplosionWithDamage>();
			_rigidbody = GetComponentInChildren<Rigidbody>();
			_spawnHandler = GetComponentInChildren<SpawnHandler>();
			// Overrides any inspector value with mass times 200, so a 1500 kg car gets 300000.
			ExplosionPower = _rigidbody.mass * 200;
		}

		public void ExplodeObject()
		{
			_explosion.StartTicking(0f);

			_rigidbody.AddForce(Vector3.up * ExplosionPower);

			GetComponentInChildren<RCCCarControllerV2>().enabled = false;

			if (_spawnHandler)
			{
				_spawnHandler.Holder.Despawn(gameObject, 10);
			}
			else
			{
				Destroy(gameObject, 10);
			}
		}

		private void OnValidate()
		{
			if (Application.isPlaying)
				Explode = _explode;
		}
	}
}
