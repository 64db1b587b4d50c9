/*
 * After a delay, blasts everything within 2 × Multiplier units. Each touched rigidbody is pushed
 * once and each collider on the damageable layer is damaged through its HPHandler. Then the child
 * particles replay scaled by Multiplier and the sound plays. The component arms itself in Start
 * with Delay, and StopTicking cancels a pending blast. Refresh, called when a pool takes the object
 * back, restores the particles' start values, so a reused explosion scales them from these again.
 */
using System.Collections;
using System.Collections.Generic;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;

namespace PixelGTA.Scripts
{
	[RequireComponent(typeof(AudioSource))]
	public class ExplosionWithDamage : MonoBehaviour, IRefreshable
	{
		public bool ColorAfterExplosion;

		private AudioSource _audioSource;
		// Each child particle system's start size, speed and lifetime from before its first blast.
		private readonly Dictionary<ParticleSystem, Vector3> _initialStarts = new Dictionary<ParticleSystem, Vector3>();
		public bool AddForce = true;

		public float DamageMultiplyer = 1f;

		[SerializeField]
		private float _delay;

		public float ExplosionForce = 4f;

		public AudioClip ExplosionSound;

		public float Multiplier = 1f;

		public float Delay
		{
			get { return _delay; }
			set
			{
				// Negative delays are stored as zero, so the automatic blast armed in Start is
				// never cancelled.
				_delay = (value > 0f) ? value : 0f;
			}
		}

		private IEnumerator Start()
		{
			yield return new WaitForEndOfFrame();
			_audioSource = GetComponent<AudioSource>();

			StartTicking(Delay);
		}

		public void StartTicking(float delay, Transform damageDealer = null)
		{
			StartCoroutine(Explode(delay, damageDealer));
		}

		private IEnumerator Explode(float delay, Transform damageDealer = null)
		{
			// A negative delay, possible only through StartTicking, cancels the blast.
			if (delay < 0)
				yield break;

			yield return new WaitForEndOfFrame();

			yield return new WaitForSeconds(delay);

			var r = 2f * Multiplier;

			var cols = Physics.OverlapSphere(transform.position, r);

			var rigidbodies = new List<Rigidbody>();
			var damagableColliders = new List<Collider>();

			// Each rigidbody is listed once, so a body with several colliders is pushed only once.
			for (var i = 0; i < cols.Length; i++)
			{
				if (cols[i].gameObject.layer == StaticMethods.DamagableLayer && !damagableColliders.Contains(cols[i]))
					damagableColliders.Add(cols[i]);

				if (cols[i].attachedRigidbody != null && !rigidbodies.Contains(cols[i].attachedRigidbody))
					rigidbodies.Add(cols[i].attachedRigidbody);
			}

			if (AddForce)
			{
				for (var i = 0; i < rigidbodies.Count; i++)
				{
					// The impulse grows with distance from the centre: with ExplosionForce 4 and
					// Multiplier 1, a body 1.5 units away gets 6.
					rigidbodies[i].AddExplosionForce(ExplosionForce * Multiplier * (rigidbodies[i].transform.position - transform.position).magnitude, transform.position, r, Multiplier,
						ForceMode.Impulse);
				}
			}

			for (var i = 0; i < damagableColliders.Count; i++)
			{
				var hp = damagableColliders[i].GetComponent<HPHandler>();
				// Damage falls with squared distance: ExplosionForce 4 deals 1 at 2 units and 16
				// at 0.5 units. A given dealer marks it as person damage, otherwise it counts as
				// environment damage.
				hp.DealDamage(DamageMultiplyer * ExplosionForce / (damagableColliders[i].transform.position - transform.position).sqrMagnitude,
					damageDealer ? DamageType.Person : DamageType.Enviroment, damageDealer);
			}

			var systems = GetComponentsInChildren<ParticleSystem>();

			for (var i = 0; i < systems.Length; i++)
			{
				if (!_initialStarts.ContainsKey(systems[i]))
					_initialStarts.Add(systems[i], new Vector3(systems[i].startSize, systems[i].startSpeed, systems[i].startLifetime));
				systems[i].startSize *= Multiplier;
				systems[i].startSpeed *= Multiplier;
				// Lifetime scales by the midpoint of Multiplier and 1, so Multiplier 3 lengthens
				// it by 2.
				systems[i].startLifetime *= Mathf.Lerp(Multiplier, 1f, 0.5f);

				ScaleByDistance.Rescale(systems[i]);

				systems[i].Clear();
				systems[i].Play();
			}

			StaticMethods.PlayAudioClip(_audioSource, ExplosionSound);

			if (ColorAfterExplosion)
			{
				StaticMethods.SetColor(GetComponentsInChildren<Renderer>(), Color.gray);
			}
		}

		public void StopTicking()
		{
			StopAllCoroutines();
		}

		public void Refresh()
		{
			foreach (var initial in _initialStarts)
			{
				initial.Key.startSize = initial.Value.x;
				initial.Key.startSpeed = initial.Value.y;
				initial.Key.startLifetime = initial.Value.z;
			}
			if (ColorAfterExplosion)
			{
				StaticMethods.SetColor(StaticMethods.GetBaseParent(transform).GetComponentsInChildren<Renderer>(), Color.white);
			}
		}
	}
}
