/*
 * Runs the weapon shop. Weapons is the full catalogue built from WeaponHandlers, WeaponsInfo holds
 * prices and the Unlocked, Bought and saved-ammo values at the same indices, and ActiveWeapons is
 * the player's list of bought weapons. LoadWeapons fills all three from PlayerPrefs JSON or the
 * bundled defaults, SaveWeapons writes them back, and purchases spend GameData.Points and then
 * redraw the scroller panels and the ammo line. These must be in place before Awake, OnEnable or
 * any buy call, since those read them without checks.
 */
using UnityEngine;
using UnityEngine.UI;


namespace PixelGTA.Scripts
{
    public class ShopController : Singleton<ShopController>
    {
        #region Fields/Properties =======================================================================================

        private ThirdPerson.PersonHandler _person;
        private ThirdPerson.PlayerController _player;
        public Text AmmunitionCost;
        public Button BuyAmmoButton;

        /// <summary>
        /// Проворачивалка
        /// </summary>
        public Scroller Scroller;

        /// <summary>
        /// Сколько патронов
        /// </summary>
        public Text TotalAmmunition;

        /// <summary>
        /// Префабы оружий в пистолете
        /// </summary>
        public WeaponHandler[] WeaponHandlers;

        /// <summary>
        /// Оружия
        /// </summary>
        public WeaponCollection Weapons;
        /// <summary>
        /// Panel i + 1 shows catalogue weapon i and panel 0 repeats the last weapon, so there is
        /// one more panel than there are weapons.
        /// </summary>
        private WeaponPanel[] _weaponPanels;

        /// <summary>
        /// Информация об оружиях (которые стоят и есть в Weapons(их порядок) на том свете)
        /// </summary>
        public WeaponsInfo WeaponsInfo;

        /// <summary>
        /// Активные оружия в Weapons
        /// </summary>
        public WeaponCollection ActiveWeapons
        {
            // Reads and replaces the person's own weapon list, so assigning here changes what the
            // player carries.
            get { return _person.Weapons; }
            set { _person.Weapons = value; }
        }

        #endregion

        #region Methods =================================================================================================

        #region Weapon Methods

        public void UnlockWeapon(int id)
        {
            WeaponsInfo[id].Unlocked = true;
            UpdatePanelInfo(id, true);
        }

        public void UnlockWeapon(string weaponName)
        {
            WeaponsInfo[weaponName].Unlocked = true;
            // GetID maps the name to the catalogue index that the panels use.
            UpdatePanelInfo(WeaponsInfo.GetID(weaponName), true);
        }

        public void WatchAds()
        {
            // The 5000 points are added as soon as the SDK reports the video shown, not when it
            // finishes, and no panel is redrawn here.
            if (MyAppodeal.instance.showRewardedVideo())
            {
                GameData.Points += 5000;
            }
        }

        /// <summary>
        /// Buy weapon
        /// </summary>
        public void BuyWeapon()
        {
            WeaponData weaponData = WeaponsInfo[Weapons.CurrentWeaponID];
            if (GameData.Points < weaponData.BuyCost)
            {
                return;
            }
            weaponData.Bought = true;
            GameData.Points -= weaponData.BuyCost;

            // The active list is rebuilt from scratch through AddBought, so bought weapons stay in
            // catalogue order; the saved ammo is brought up to date first, so carried rounds stay.
            SaveWeapons();
            ActiveWeapons.Clear();
            int weaponId = 0;

            AddBought();

            // weaponId ends as the index of the weapon just bought among the bought weapons, and
            // that number becomes the active selection, replacing the one AddBought read from
            // PlayerPrefs.
            for (int i = 0; i < ActiveWeapons.Count; i++)
            {
                if (ActiveWeapons[i] == Weapons.CurrentWeapon)
                {
                    weaponId = i;
                }
            }
            ActiveWeapons.CurrentWeaponID = weaponId;

            UpdatePanelsInfo(true);
            UpdateBulletInfo();
            _player.PlayerUISettings.Scroller.UpdateWeaponPanel();
        }

        /// <summary>
        /// Buy ammo
        /// </summary>
        public void BuyAmmo()
        {
            // Cost is checked before the weapon type, so a weapon without ammunition returns
            // before anything is spent; for example, 250 points with AmmoCost 100 and
            // BuyAmmoAmount 30 leaves 150 points and 30 more reserve rounds.
            WeaponData weaponData = WeaponsInfo[Weapons.CurrentWeaponID];
            if (GameData.Points < weaponData.AmmoCost)
            {
                return;
            }

            var gunHandler = Weapons.CurrentWeapon as IHasAmmunition;
            if (gunHandler == null)
            {
                return;
            }


            gunHandler.TotalAmmunition += weaponData.BuyAmmoAmount;
            GameData.Points -= weaponData.AmmoCost;


            UpdatePanelsInfo(true);
            UpdateBulletInfo();
        }

        /// <summary>
        /// Update all panels
        /// </summary>
        /// <param name="updateInteraction">Set active buy button</param>
        private void UpdatePanelsInfo(bool updateInteraction = false)
        {
            // Needs at least one weapon, because with an empty catalogue count - 1 is -1; for
            // example, four weapons fill panels 1 to 4 and panel 0 shows weapon 3.
            int count = Weapons.Count;
            for (int i = 0; i < count; i++)
            {
                UpdatePanelInfo(i, updateInteraction);
            }
            _weaponPanels[0].UpdatePanel(WeaponsInfo.Weapons[count - 1], Weapons[count - 1].Icon, updateInteraction);
        }

        /// <summary>
        /// Update specific panel
        /// </summary>
        /// <param name="id"></param>
        /// <param name="updateInteraction">Set active buy button</param>
        private void UpdatePanelInfo(int id, bool updateInteraction = false)
        {
            _weaponPanels[id + 1].UpdatePanel(WeaponsInfo.Weapons[id], Weapons[id].Icon, updateInteraction);
        }

        /// <summary>
        /// Update bullet info
        /// </summary>
        public void UpdateBulletInfo()
        {
            WeaponData wd = WeaponsInfo[Weapons.CurrentWeaponID];
            var gunHandler = Weapons[Weapons.CurrentWeaponID] as IHasAmmunition;
            // The button is enabled only when the weapon is affordable and bought; Unlocked alone
            // decides whether it is shown, and weapons without ammunition always hide it.
            BuyAmmoButton.interactable = GameData.Points >= wd.AmmoCost && wd.Bought;
            if (gunHandler == null)
            {
                TotalAmmunition.text = "∞";
            }
            else
            {
                // Shows reserve plus loaded rounds, so 60 and 12 appear as 72; unbought guns show
                // a dash and weapons with no ammunition show ∞.
                TotalAmmunition.text = wd.Bought ? (gunHandler.TotalAmmunition + gunHandler.CurrentAmmunition).ToString() : "—";
            }
            BuyAmmoButton.gameObject.SetActive(wd.Unlocked);
            if (gunHandler == null)
            {
                BuyAmmoButton.gameObject.SetActive(false);
                return;
            }
            AmmunitionCost.text = wd.AmmoCost.ToString();

        }
        #endregion

        public override void Awake()
        {
            base.Awake();

            // The second argument scales with GameData.Ratio, as Resizer does for fonts, and the
            // panels are collected only after this call, which is asked to spawn items.
            Scroller.SetScroller(Weapons, 10*GameData.Ratio, spawnItems: true);

            // The ammo line follows the scroller's selection, and any scroller update redraws
            // every panel.
            Scroller.OnScrollEnd += UpdateBulletInfo;
            Scroller.OnUpdate += () => UpdatePanelsInfo(true);
            _weaponPanels = Scroller.GetComponentsInChildren<WeaponPanel>();

            UpdatePanelsInfo();
            UpdateBulletInfo();
        }

        public void LoadWeapons()
        {
            _player = GameData.Player;
            _person = _player.Person;
            string weaponInfoString = PlayerPrefs.GetString("Weapons");

            // PlayerPrefs.GetString returns an empty string for a missing key, so a first run
            // loads the defaults bundled in Resources.
            if (weaponInfoString == string.Empty)
            {
                var textAsset = Resources.Load("DefaultWeapons") as TextAsset;
                weaponInfoString = textAsset.text;
            }

            WeaponsInfo = JsonUtility.FromJson<WeaponsInfo>(weaponInfoString);

            Weapons = new WeaponCollection();
            // WeaponHandlers must be in the same order as the WeaponsInfo entries, since the two
            // are matched by index everywhere.
            foreach (WeaponHandler wh in WeaponHandlers)
            {
                Weapons.Add(wh);
            }
            Weapons.CurrentWeaponID = 0;

            ActiveWeapons = new WeaponCollection(_player);
            AddBought();
        }

        public void SaveWeapons(bool reset = false)
        {
            // Reset writes the bundled defaults and selection 0 to PlayerPrefs only; the state
            // held in memory stays as it is until the next LoadWeapons.
            if (reset)
            {
                var textAsset =  Resources.Load("DefaultWeapons") as TextAsset;
                PlayerPrefs.SetString("Weapons", textAsset.text);
                PlayerPrefs.SetInt("CurrentWeaponID", 0);
                return;
            }

            for (int i = 0; i < WeaponsInfo.Weapons.Length; i++)
            {
                if (!WeaponsInfo[i].Bought)
                {
                    continue;
                }

                var gunHandler = Weapons[i] as GunHandler;
                if (gunHandler == null)
                {
                    continue;
                }

                // Only GunHandler weapons store ammo, and the saved figure is reserve plus loaded
                // rounds, which AddBought splits again on load.
                WeaponsInfo[i].AmmoAmount = gunHandler.TotalAmmunition + gunHandler.CurrentAmmunition;
            }

            string json = JsonUtility.ToJson(WeaponsInfo, true);
            PlayerPrefs.SetString("Weapons", json);
            PlayerPrefs.SetInt("CurrentWeaponID", ActiveWeapons.CurrentWeaponID);
        }


        private void OnEnable()
        {
            // Redraws each time the shop opens, so points earned since the last visit are
            // reflected in the buy buttons.
            UpdatePanelsInfo(true);
            UpdateBulletInfo();
        }

        private void AddBought()
        {
            for (int i = 0; i < WeaponsInfo.Weapons.Length; i++)
            {
                if (!WeaponsInfo[i].Bought)
                {
                    continue;
                }

                ActiveWeapons.Add(Weapons[i]);
                var gunHandler = Weapons[i] as GunHandler;
                if (gunHandler == null)
                {
                    continue;
                }
                int ammo = WeaponsInfo[i].AmmoAmount;
                // Loaded ammo takes the saved amount up to AmmunitionCapacity and the reserve the
                // amount over it, or none, since the setters clamp.
                gunHandler.CurrentAmmunition = ammo;
                gunHandler.TotalAmmunition = ammo - gunHandler.AmmunitionCapacity;
            }

            // GetInt returns 0 when no selection has been saved yet.
            ActiveWeapons.CurrentWeaponID = PlayerPrefs.GetInt("CurrentWeaponID");
        }

        #endregion
    }
}
