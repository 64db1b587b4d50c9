/*
 * Runs a character's weapon actions, vehicle detection and death on top of the movement in
 * TpMoveHandler. Attack, reload and switch each move WeaponStatus from Free to a busy state and
 * set an Animator flag. A second step then frees the weapon again, and with HasWeaponAnimation
 * off, CoolDown timers of 0.5 seconds drive these steps. Trigger callbacks keep a list of nearby
 * enabled vehicles that sets IsNearVehicle. Death, hooked to HPHandler while the object is
 * enabled, drops loot, leaves a red-tinted dummy and despawns the object.
 */
namespace PixelGTA.Scripts.ThirdPerson
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;
	using UnityEngine.Events;

	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(HPHandler))]
	[RequireComponent(typeof(AudioSource))]
	[RequireComponent(typeof(CapsuleCollider))]
	public class PersonHandler : TpMoveHandler
	{
		private bool _isNearVehicle;
		private Vector3 _targetPosition;
		public bool InVehicle;
		public bool HasWeaponAnimation = true;
		public Transform RightArmTransform;
		public PersonType Type;
		public WeaponCollection Weapons;
		public UnityEvent FarVehicleEvent;
		public UnityEvent NearVehicleEvent;
		protected List<VehicleMoveHandler> Vehicles = new List<VehicleMoveHandler>();

		protected int VehicleCount
		{
			get { return Vehicles.Count; }
		}

		public bool IsNearVehicle
		{
			get { return _isNearVehicle; }
			// Fires an event on every assignment, not only on change, so leaving one of two
			// overlapping vehicles raises NearVehicleEvent again.
			protected set
			{
				_isNearVehicle = value;

				if (_isNearVehicle)
				{
					if (NearVehicleEvent != null)
						NearVehicleEvent.Invoke();
				}
				else
				{
					if (FarVehicleEvent != null)
						FarVehicleEvent.Invoke();
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// The object that is GameData.Player.Person returns here without building a weapon
			// collection from its children.
			if (this == GameData.Player.Person) return;
			FindActiveWeapon();
		}

		protected virtual void OnEnable()
		{
			// Reset on each enable, so a reused object starts with no remembered vehicles and
			// fires FarVehicleEvent once.
			Vehicles = new List<VehicleMoveHandler>();
			IsNearVehicle = false;

			var hpHandler = GetComponent<HPHandler>();
			// Paired with the removal in OnDisable, so re-enabling does not add Death twice.
			hpHandler.Death += Death;
		}

		protected virtual void OnDisable()
		{
			var hpHandler = GetComponent<HPHandler>();
			hpHandler.Death -= Death;
		}

		protected void FindActiveWeapon()
		{
			Weapons = new WeaponCollection(this);
			var allWeapons = GetComponentsInChildren<WeaponHandler>(true);

			for (var i = 0; i < allWeapons.Length; i++)
			{
				// Add makes each weapon current in turn, which activates it, so it is switched off
				// again straight after.
				Weapons.Add(allWeapons[i]);
				allWeapons[i].gameObject.SetActive(false);
			}

			Weapons.CurrentWeaponID = UnityEngine.Random.Range(0, Weapons.Count);
			Weapons.WeaponStatus = WeaponStatus.Free;
			// Activated directly because the setter returns early when the pick equals the last
			// added index, e.g. 2 of 3 weapons, which would leave it inactive; allWeapons shares
			// indices with Weapons since they were added in order.
			allWeapons[Weapons.CurrentWeaponID].gameObject.SetActive(true);
		}

		public override void StartAttack(Vector3 targetPosition)
		{
			// A negative ID means nothing is selected; any busy status rejects the call.
			if (Weapons.CurrentWeaponID < 0 || Weapons.WeaponStatus != WeaponStatus.Free) return;
			FaceTheTarget(targetPosition);
			Weapons.WeaponStatus = WeaponStatus.Attacking;
			_targetPosition = targetPosition;
			Animator.SetFloat("WeaponType", (float) Weapons.CurrentWeapon.Type);
			Animator.SetBool("Attack", true);
			// With HasWeaponAnimation set, no timer starts here, so Attack runs only when another
			// caller invokes it.
			if (!HasWeaponAnimation) StartCoroutine(CoolDown(0.5f, Attack));
		}

		protected virtual void Attack()
		{
			if (Weapons.WeaponStatus != WeaponStatus.Attacking) return;
			var attackstatus = Weapons.CurrentWeapon.Attack(_targetPosition);
			Animator.SetBool("Attack", attackstatus);
			// A true result keeps the weapon Attacking until AttackStopped runs; false frees it at
			// once.
			Weapons.WeaponStatus = attackstatus ? WeaponStatus.Attacking : WeaponStatus.Free;
			if (!HasWeaponAnimation && attackstatus) StartCoroutine(CoolDown(0.5f, AttackStopped));
		}

		protected virtual void AttackStopped()
		{
			Animator.SetBool("Attack", false);
			Weapons.WeaponStatus = WeaponStatus.Free;
		}

		public override void StartReload()
		{
			if (!Weapons.CurrentWeapon.IsGun() || Weapons.WeaponStatus != WeaponStatus.Free) return;
			Weapons.WeaponStatus = WeaponStatus.Reloading;
			Animator.SetFloat("WeaponType", (float) Weapons.CurrentWeapon.Type);
			Animator.SetBool("Reload", true);
			if (!HasWeaponAnimation) StartCoroutine(CoolDown(0.5f, Reload));
		}

		protected virtual void Reload()
		{
			if (Weapons.WeaponStatus != WeaponStatus.Reloading) return;
			var reload = (Weapons.CurrentWeapon as IHasAmmunition).Reload();
			Animator.SetBool("Reload", reload);
			Weapons.WeaponStatus = reload ? WeaponStatus.Reloading : WeaponStatus.Free;
			if (!HasWeaponAnimation && reload) StartCoroutine(CoolDown(0.5f, ReloadStopped));
		}

		protected virtual void ReloadStopped()
		{
			Animator.SetBool("Reload", false);
			Weapons.WeaponStatus = WeaponStatus.Free;
		}

		public override void StartSwitch(bool forward)
		{
			if (Weapons.Count < 2 || Weapons.WeaponStatus != WeaponStatus.Free) return;
			Weapons.WeaponStatus = WeaponStatus.Switching;
			Animator.SetBool("Switch", true);
			Animator.SetBool("SwitchForward", forward);
			if (!HasWeaponAnimation) StartCoroutine(CoolDown(0.5f, Switch));
		}

		protected virtual void Switch()
		{
			// The direction is read back from the flag set in StartSwitch; the setter wraps, so
			// with 3 weapons forward from 2 gives 0 and back from 0 gives 2.
			if (Animator.GetBool("SwitchForward")) Weapons.CurrentWeaponID += 1;
			else Weapons.CurrentWeaponID -= 1;
			if (!HasWeaponAnimation) StartCoroutine(CoolDown(0.5f, SwitchStopped));
		}

		protected virtual void SwitchStopped()
		{
			Animator.SetBool("Switch", false);
			Weapons.WeaponStatus = WeaponStatus.Free;
		}

		protected IEnumerator CoolDown(float time, Action action)
		{
			yield return new WaitForSeconds(time);
			action.Invoke();
		}

		protected IEnumerator CoolDown(float time, Action<Vector3> action, Vector3 target)
		{
			yield return new WaitForSeconds(time);
			action.Invoke(target);
		}

		protected override void ApplyExtraTurnRotation(Vector3 move)
		{
			float turnAmount;
			if (ApplyExtraTurn)
			{
				// Here local x is the facing, so angle and forward amount are taken against x: a
				// move of (1,0,0) gives no turn and ForwardAmount 1.
				turnAmount = Mathf.Atan2(-move.z, move.x);
				ForwardAmount = move.x;
			}
			else
			{
				turnAmount = Mathf.Atan2(move.x, move.z);
				ForwardAmount = move.z;
			}

			// help the character turn faster (this is in addition to root rotation in the animation)
			var turnSpeed = Mathf.Lerp(StationaryTurnSpeed, MovingTurnSpeed, ForwardAmount);
			if (!Rotate) return;
			transform.Rotate(0, turnAmount*turnSpeed*Time.deltaTime, 0);
		}

		protected void OnTriggerEnter(Collider col)
		{
			if (col.tag == "Water")
			{
				var hp = GetComponent<HPHandler>();
				// Damage equal to current HP kills the character on touching water.
				hp.DealDamage(hp.HP, DamageType.Enviroment);
			}
			else if (col.gameObject.layer == StaticMethods.VehicleLayer)
			{
				var vehicle = col.GetComponent<VehicleMoveHandler>();
				if (!vehicle.enabled || Vehicles.Contains(vehicle)) return;
				Vehicles.Add(vehicle);
				IsNearVehicle = true;
			}
		}

		protected void FaceTheTarget(Vector3 targetPosition)
		{
			if (!ApplyExtraTurn) return;
			transform.LookAt(targetPosition);
			var angle = transform.rotation.eulerAngles;
			// LookAt aims forward at the target; taking 90 degrees off the yaw turns the right
			// axis onto it instead, and LookAt's pitch and roll are dropped.
			transform.rotation = Quaternion.Euler(0, ApplyExtraTurn ? angle.y - 90 : angle.y, 0);
		}

		protected void OnTriggerExit(Collider col)
		{
			if (col.gameObject.layer != StaticMethods.VehicleLayer) return;
			Vehicles.Remove(col.GetComponent<VehicleMoveHandler>());
			IsNearVehicle = VehicleCount > 0;
		}

		public VehicleMoveHandler GetVehicle()
		{
			return IsNearVehicle ? Vehicles[0] : null;
		}

		private void SpawnLoot()
		{
			var spawnpos = GetComponent<Collider>().bounds.center;
			var wpn = GameData.GetHolder(Weapons.CurrentWeapon.WeaponName).SpawnWithDelay(spawnpos, 20, 0.1f);
			var money = GameData.GetHolder("Money").SpawnWithDelay(spawnpos, 20, 0.1f);

			var wpnpick = wpn.GetComponent<Pickable>();
			var moneypick = money.GetComponent<Pickable>();
			var totalAmmunition = Weapons.AmmunitionInfo == null ? 0 : Weapons.AmmunitionInfo.TotalAmmunition;

			wpnpick.WeaponType = Weapons.CurrentWeapon.Type;
			wpnpick.Type = PickableType.Ammo;
			moneypick.Type = PickableType.Money;

			if (Type == PersonType.Cop)
			{
				// Cops drop a tenth of their ammunition and 300 money per wanted level plus one,
				// e.g. 100 rounds and 2 stars give 10 ammo and 900 money; others drop a twentieth
				// and 100 per level.
				wpnpick.Resource = totalAmmunition/10;
				moneypick.Resource = 300 * (GameData.Stars + 1);
			}
			else
			{
				wpnpick.Resource = totalAmmunition/20;
				moneypick.Resource = 100 * (GameData.Stars + 1);
			}
		}

		public override void Death()
		{
			SpawnLoot();

			var dummy = GameData.GetHolder("Dummies").Spawn(transform.position, 4);
			var renderers = dummy.GetComponentsInChildren<Renderer>();
			var material = GetComponentInChildren<Renderer>().material;
			for (var i = 0; i < renderers.Length; i++)
			{
				if (renderers[i] is TrailRenderer || renderers[i] is ParticleSystemRenderer) continue;
				renderers[i].material = material;
				renderers[i].material.color = Color.red;
			}

			var holder = GetComponent<SpawnHandler>();
			// Pooled objects return to their pool after 0.1 seconds; others are just deactivated.
			if (holder) holder.Holder.Despawn(gameObject, 0.1f);
			else gameObject.SetActive(false);
		}
	}
}
