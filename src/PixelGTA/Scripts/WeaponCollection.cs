/*
 * Keeps a character's weapons in a list with one selected entry. The selected weapon's GameObject
 * is active when a holder is set, and the UpdateInfo callback follows its ammunition events. The
 * list overrides set each weapon's Holder and move the selection on add, replace, remove and
 * clear.
 */
namespace PixelGTA.Scripts
{
	using System;
	using System.Collections.ObjectModel;
	using ThirdPerson;
	using UnityEngine;

	[Serializable]
	public class WeaponCollection : Collection<WeaponHandler>
	{
		[SerializeField] private readonly PersonHandler _holder;
		[SerializeField] private int _currentWeaponID = -1;
		public Action UpdateInfo;
		public WeaponStatus WeaponStatus;

		public WeaponCollection()
		{
		}

		public WeaponCollection(PersonHandler holder)
		{
			_holder = holder;
		}

		public WeaponCollection(PlayerController player)
		{
			_holder = player.Person;
			// Player collections refresh the ammo text through UpdateGUI.
			UpdateInfo = player.UpdateGUI;
		}

		public WeaponHandler CurrentWeapon
		{
			get { return CurrentWeaponID == -1 ? null : this[CurrentWeaponID]; }
			protected set
			{
				if (CurrentWeaponID == -1) return;
				this[CurrentWeaponID] = value;
			}
		}

		public IHasAmmunition AmmunitionInfo
		{
			get { return CurrentWeapon as IHasAmmunition; }
		}

		public int CurrentWeaponID
		{
			get { return _currentWeaponID; }
			set
			{
				// Assigning the ID already selected does nothing.
				if (_currentWeaponID == value) return;
				if (_currentWeaponID != -1)
				{
					CurrentWeapon.gameObject.SetActive(false);
					if (AmmunitionInfo != null)
					{
						AmmunitionInfo.UpdateInfo -= UpdateInfo;
					}
				}
				_currentWeaponID = value;

				// Out-of-range values wrap: with 3 weapons, 3 becomes 0 and -1 becomes 2.
				if (_currentWeaponID >= Count) _currentWeaponID = 0;
				else if (_currentWeaponID < 0) _currentWeaponID = Count - 1;

				if (AmmunitionInfo != null)
				{
					AmmunitionInfo.UpdateInfo += UpdateInfo;
					if (AmmunitionInfo.UpdateInfo != null) AmmunitionInfo.UpdateInfo();
				}
				else if (UpdateInfo != null) UpdateInfo();
				CurrentWeapon.gameObject.SetActive(_holder != null);
			}
		}

		protected override void InsertItem(int index, WeaponHandler item)
		{
			base.InsertItem(index, item);
			item.Holder = _holder;
			// Each added weapon becomes the selected one.
			CurrentWeaponID = index;
		}

		protected override void SetItem(int index, WeaponHandler item)
		{
			// Deselect resets the ID to -1, so the setter below does not return early and the
			// replacement is activated and subscribed.
			if (index == _currentWeaponID) Deselect();
			base.SetItem(index, item);
			item.Holder = _holder;
			CurrentWeaponID = index;
		}

		protected override void RemoveItem(int index)
		{
			this[index].Holder = null;
			Deselect();
			base.RemoveItem(index);
			// index - 1, wrapping to the last weapon as the setter does; an emptied collection keeps -1.
			CurrentWeaponID = index == 0 ? Count - 1 : index - 1;
		}

		/// <summary>
		/// Deactivates and unsubscribes the current weapon and leaves none selected, before its slot changes or the list is cleared.
		/// </summary>
		private void Deselect()
		{
			if (CurrentWeapon != null) CurrentWeapon.gameObject.SetActive(false);
			if (AmmunitionInfo != null) AmmunitionInfo.UpdateInfo -= UpdateInfo;
			_currentWeaponID = -1;
		}

		protected override void ClearItems()
		{
			foreach (var weapon in this) weapon.Holder = null;
			Deselect();
			base.ClearItems();
		}
	}
}
