/*
 * Health of a person, car or rocket. DealDamage lowers HP down to zero, reports the dealer and the
 * new values, and fires Death once. Damage that the player (its person or the vehicle it drives)
 * deals to anything else raises the wanted status. A fire deals environment damage each second
 * for its duration; Refresh restores full HP and puts the fire out for pooled objects.
 */
using System;
using System.Collections;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;

namespace PixelGTA.Scripts
{
	public class HPHandler : MonoBehaviour, IRefreshable
	{
		public float TotalHP = 100f;
		private Coroutine _fire;
		private float _fireDamage;
		private float _fireTime;

		public event Action Death;
		public event Action<Transform, DamageType> TookDamage;
		public event Action<float, float> UpdateHpStatus;

		public float HP { get; private set; }

		private void Awake()
		{
			HP = TotalHP;
		}

		private void OnDisable()
		{
			// Coroutines end with the object, so the next fire starts a new one.
			_fire = null;
			_fireTime = 0;
		}

		public void DealDamage(float damage, DamageType type, Transform dealer = null)
		{
			if (HP <= 0)
				return;

			var before = HP;
			HP = Mathf.Max(HP - damage, 0);

			if (dealer && IsPlayers(dealer) && !IsPlayers(transform))
				GameData.StarStatus += before - HP;

			if (dealer && TookDamage != null)
				TookDamage(dealer, type);
			OnHPChanged();
			if (HP <= 0 && Death != null)
				Death();
		}

		/// <summary>
		/// Burns for duration seconds at damagePerSecond; a call while burning replaces the running
		/// fire's damage and duration.
		/// </summary>
		public void SetOnFire(float damagePerSecond, float duration)
		{
			if (HP <= 0)
				return;

			_fireDamage = damagePerSecond;
			_fireTime = duration;
			if (_fire == null && _fireTime >= 1f)
				_fire = StartCoroutine(Burn());
		}

		public void OnHPChanged()
		{
			if (UpdateHpStatus != null)
				UpdateHpStatus(HP, TotalHP);
		}

		public void Refresh()
		{
			if (_fire != null)
				StopCoroutine(_fire);
			_fire = null;
			_fireTime = 0;
			HP = TotalHP;
		}

		private IEnumerator Burn()
		{
			while (_fireTime >= 1f && HP > 0)
			{
				yield return new WaitForSeconds(1f);
				_fireTime -= 1f;
				DealDamage(_fireDamage, DamageType.Enviroment);
			}
			_fire = null;
		}

		/// <summary>
		/// True for the player's person and what is inside it, or for the vehicle it drives.
		/// </summary>
		private static bool IsPlayers(Transform t)
		{
			var player = GameData.Player;
			if (!player || !player.Person)
				return false;

			var person = player.Person.transform;
			if (t == person || t.IsChildOf(person))
				return true;

			var vehicle = player.Person.InVehicle && player.MoveHandler ? player.MoveHandler.transform : null;
			return vehicle && (t == vehicle || t.IsChildOf(vehicle));
		}
	}
}
