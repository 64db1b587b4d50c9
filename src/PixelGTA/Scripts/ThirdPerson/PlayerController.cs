/*
 * Turns joystick input into camera-relative movement and keeps the player's HUD in step with what
 * is controlled and aimed at. FixedUpdate reads the axes, moves the character on foot and
 * sphere-casts from the crosshair, and the damageable collider it hits feeds the enemy HP bar.
 * Getting in or out of a vehicle runs ChangeControlStyle. That call moves the HP subscription,
 * swaps the UI sets, music and camera mode, and retargets the camera.
 */
namespace PixelGTA.Scripts.ThirdPerson
{
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;
	using UnityStandardAssets.CrossPlatformInput;

	public class PlayerController : PersonController
	{
		private Camera _cam;
		private Transform _camTransform;
		private Collider _enemyCollider;
		private Vector3 _forward, _move;
		private float _h, _v;
		private MasterCameraCS _masterCamera;
		public RadioSettings PlayerRadioSettings = new RadioSettings();
		public UISettings PlayerUISettings = new UISettings();

		private Vector3 CrossDirection
		{
			get
			{
				return (PlayerUISettings.Cross.transform.position - _camTransform.position).normalized;
			}
		}

		/// <summary>
		/// Returning IEnumerator makes Unity run Start as a coroutine, so hiding the UI and the
		/// first HP subscription wait until the end of the first frame.
		/// </summary>
		protected IEnumerator Start()
		{
			base.Start();

			// The scroll speed is computed once from the first frame's Time.deltaTime; the lambda
			// reports whether the weapon is busy.
			PlayerUISettings.Scroller.SetScroller(Person.Weapons, GameData.Ratio * 300f * Time.deltaTime, false, false, () => Person.Weapons.WeaponStatus != WeaponStatus.Free);

			_cam = Camera.main;
			_camTransform = _cam.transform;
			_masterCamera = GetComponent<MasterCameraCS>();

			yield return new WaitForEndOfFrame();

			foreach (var playerUiObjects in PlayerUISettings.PlayerUIObjects) playerUiObjects.SetActive(false);
			foreach (var vehicleUiObjects in PlayerUISettings.VehicleUIObjects) vehicleUiObjects.SetActive(false);
			SubscribeHP(MoveHandler, true);
			ChangeControlStyle();
		}

		private void FixedUpdate()
		{
			_h = CrossPlatformInputManager.GetAxis(PlayerUISettings.Joystick.horizontalAxisName);
			_v = CrossPlatformInputManager.GetAxis(PlayerUISettings.Joystick.verticalAxisName);

			// Dropping the camera's vertical part and renormalising keeps speed independent of
			// pitch: a forward of (0, -0.7, 0.7) becomes (0, 0, 1).
			_forward = Vector3.Scale(_camTransform.forward, new Vector3(1, 0, 1)).normalized;
			_move = _v*_forward + _h*_camTransform.right;

			// In a vehicle the input is read but not applied, and the car button and crosshair are
			// left alone.
			if (InVehicle) return;
			MoveHandler.Move(_move);
			PlayerUISettings.GetInCarButton.interactable = Person.IsNearVehicle;
			ChangeCrossStyle();
		}

		public override void Switch(bool forward)
		{
			PlayerUISettings.Scroller.Switch(forward);
			base.Switch(forward);
		}

		private void ChangeCrossStyle()
		{
			RaycastHit hit;

			if (Physics.SphereCast(PlayerUISettings.Cross.transform.position, 0.1f, CrossDirection, out hit,
				 Mathf.Infinity, StaticMethods.DamagableMask))
			{
				// Same target as last step, so there is nothing to change and no second
				// subscription.
				if (_enemyCollider == hit.collider) return;
				if (_enemyCollider) SubscribeHP(_enemyCollider, false);

				PlayerUISettings.Cross.Color = Color.red;
				_enemyCollider = hit.collider;
				SubscribeHP(_enemyCollider, true);
			}
			else
			{
				if (!_enemyCollider) return;

				PlayerUISettings.Cross.Color = Color.black;
				SubscribeHP(_enemyCollider, false);
				_enemyCollider = null;
			}
		}

		public void UpdateGUI()
		{
			IHasAmmunition info = Person.Weapons.AmmunitionInfo;
			// Shown as current/total, e.g. 12/60; weapons without ammunition clear the text.
			PlayerUISettings.BulletsInfo.text = info == null ? string.Empty : info.CurrentAmmunition + "/" + info.TotalAmmunition;
		}

		protected override void GetInVehicle()
		{
			base.GetInVehicle();
			// If the base call did not put the player in a vehicle, nothing is switched.
			if (!InVehicle) return;
			Vehicle.GetComponent<RCCCarControllerV2>().enabled = true;
			Vehicle.GetComponent<RCCCarControllerV2>().canControl = true;
			Vehicle.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
			ChangeControlStyle();
		}

		protected override void GetOutVehicle()
		{
			Vehicle.GetComponent<RCCCarControllerV2>().canControl = false;
			base.GetOutVehicle();
			ChangeControlStyle();
		}

		private void SetCameraTarget(Transform target)
		{
			// A child named CameraTarget is preferred as the camera anchor, falling back to the
			// object itself.
			var camtarget = target.FindChild("CameraTarget");
			_masterCamera.player = camtarget ? camtarget : target;
		}

		public override void Attack()
		{
			RaycastHit hit;
			if (Physics.Raycast(PlayerUISettings.Cross.transform.position, CrossDirection, out hit, Mathf.Infinity, Physics.AllLayers, QueryTriggerInteraction.Ignore))
				MoveHandler.StartAttack(hit.point);
			else
			{
				var currentpos = MoveHandler.GetComponent<Collider>().bounds.center;
				// With no hit, aims 50 units ahead of the collider centre along the facing axis,
				// which is the right axis in ApplyExtraTurn mode.
				var direction = (MoveHandler.ApplyExtraTurn ? MoveHandler.transform.right : MoveHandler.transform.forward).normalized;
				MoveHandler.StartAttack(currentpos + 50 * direction);
			}
		}

		private void SubscribeHP(MoveHandler controller, bool sub)
		{
			var hp = controller.GetComponentInChildren<HPHandler>();
			if (sub)
			{
				// Subscribed once, though Start and ChangeControlStyle both subscribe the handler.
				hp.UpdateHpStatus -= UpdateHPStatus;
				hp.UpdateHpStatus += UpdateHPStatus;
				hp.OnHPChanged();
			}
			else hp.UpdateHpStatus -= UpdateHPStatus;
		}

		private void SubscribeHP(Collider collider, bool sub)
		{
			var hp = collider.GetComponentInChildren<HPHandler>();
			if (sub)
			{
				for (int i = 0; i < PlayerUISettings.EnemyHPEvents.Length; i++)
					PlayerUISettings.EnemyHPEvents[i].gameObject.SetActive(true);
				// Added without a prior removal; ChangeCrossStyle only subscribes after
				// unsubscribing the previous collider, keeping one handler per target.
				hp.UpdateHpStatus += UpdateEnemyHPStatus;
				hp.OnHPChanged();
			}
			else
			{
				hp.UpdateHpStatus -= UpdateEnemyHPStatus;
				for (int i = 0; i < PlayerUISettings.EnemyHPEvents.Length; i++)
					PlayerUISettings.EnemyHPEvents[i].gameObject.SetActive(false);
			}
		}

		private void ChangeControlStyle()
		{
			// Only the HP of what is controlled, the person or the vehicle, drives the player's
			// bar.
			SubscribeHP(Person, !InVehicle);
			if (Vehicle) SubscribeHP(Vehicle, InVehicle);

			for (var i = 0; i < PlayerUISettings.PlayerUIObjects.Length; i++)
				PlayerUISettings.PlayerUIObjects[i].SetActive(!InVehicle);
			for (var i = 0; i < PlayerUISettings.VehicleUIObjects.Length; i++)
				PlayerUISettings.VehicleUIObjects[i].SetActive(InVehicle);

			if (InVehicle)
			{
				PlayerRadioSettings.Radio.Play(PlayerRadioSettings.RadioMusic);
				_masterCamera.cameraRotationMode = MasterCameraCS.CameraRotation.Follow;
			}
			else
			{
				PlayerRadioSettings.Radio.Play(PlayerRadioSettings.BackGroundMusic);
				_masterCamera.cameraRotationMode = MasterCameraCS.CameraRotation.TouchPad;
			}

			// The camera follows MoveHandler's transform as it stands after the enter or exit.
			SetCameraTarget(MoveHandler.transform);
		}

		private void UpdateHPStatus(float hp, float totalHP)
		{
			var count = PlayerUISettings.HPEvents.Length;
			var period = totalHP/count;
			// Lit segments: adding 0.95 of a segment rounds up unless under 5% of one remains,
			// e.g. total 100 over 5 segments of 20: hp 41 gives 3, hp 40 gives 2, hp 1 gives 1, hp
			// 0.5 gives 0.
			var num = (int) ((hp + 0.95f*period)/period);
			for (var i = 0; i < count; i++)
				PlayerUISettings.HPEvents[i].Event[i < num ? 0 : 1].Invoke();
		}

		private void UpdateEnemyHPStatus(float hp, float totalHP)
		{
			var count = PlayerUISettings.EnemyHPEvents.Length;
			var period = totalHP/count;
			var num = (int) ((hp + 0.95f*period)/period);
			for (var i = 0; i < count; i++)
				PlayerUISettings.EnemyHPEvents[i].Event[i < num ? 0 : 1].Invoke();
		}

		protected override void Death()
		{
			foreach (var playerUiObjects in PlayerUISettings.PlayerUIObjects) playerUiObjects.SetActive(false);
			foreach (var vehicleUiObjects in PlayerUISettings.VehicleUIObjects) vehicleUiObjects.SetActive(false);

			// Invoke finds the method by name, so renaming showSkippableVideo breaks this
			// one-second delayed call.
			Invoke("showSkippableVideo", 1);
			PlayerUISettings.DeathCanvas.SetActive(true);
			base.Death();
		}

		private void showSkippableVideo()
		{
			MyAppodeal.instance.showSkippableVideo();
		}

		[System.Serializable]
		public class RadioSettings
		{
			public Radio Radio;
			public AudioClip BackGroundMusic;
			public AudioClip[] RadioMusic;
		}

		[System.Serializable]
		public class UISettings
		{
			public Button GetInCarButton;
			public Joystick Joystick;
			public Text BulletsInfo;
			public CrossHandler Cross;
			public GameObject DeathCanvas;
			public EventHandler[] EnemyHPEvents;
			public EventHandler[] HPEvents;
			public GameObject[] PlayerUIObjects;
			public GameObject[] VehicleUIObjects;
			public Scroller Scroller;
		}
	}
}
