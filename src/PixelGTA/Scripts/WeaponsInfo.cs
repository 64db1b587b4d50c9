/*
 * Holds the serializable weapon records. WeaponData describes one weapon's unlock, purchase and
 * ammunition values, and WeaponsInfo wraps the array with lookups by name and by index. A name
 * lookup scans the array once and caches the found record or index in dictionaries created on
 * first use. Names that are not found return null or -1 and are not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PixelGTA.Scripts
{
    [Serializable]
    public class WeaponData
    {
        public string Name;
        public bool Unlocked;
        public bool Bought;
        public int BuyCost;
        public int AmmoCost;
        public int BuyAmmoAmount;
        public int AmmoAmount;
    }

    [Serializable]
    public struct WeaponsInfo
    {
        [SerializeField]
        private Dictionary<string, WeaponData> _weapons;

        [SerializeField]
        private Dictionary<string, int> _weaponsID;

        public WeaponData[] Weapons;

        /// <summary>
        /// Because this is a struct, a copy gets its own cache fields, so a cache built through a
        /// copy does not reach the original.
        /// </summary>
        public WeaponData this[string key]
        {
            get
            {
                if (_weapons == null)
                {
                    _weapons = new Dictionary<string, WeaponData>();
                }
                if (_weapons.ContainsKey(key))
                {
                    return _weapons[key];
                }
                // Only the first record with a matching name is cached and returned; later entries
                // with the same name are never found.
                foreach (WeaponData weapon in from w in Weapons where w.Name == key select w)
                {
                    _weapons.Add(key, weapon);
                    return weapon;
                }
                return null;
            }
        }

        /// <summary>
        /// Writes go straight to the array, so a record already cached by name stays in the cache.
        /// </summary>
        public WeaponData this[int index]
        {
            get { return Weapons[index]; }
            set { Weapons[index] = value; }
        }

        public int GetID(string key)
        {
            if (_weaponsID == null)
            {
                _weaponsID = new Dictionary<string, int>();
            }
            if (_weaponsID.ContainsKey(key))
            {
                return _weaponsID[key];
            }
            // Example: for names "Pistol" and "Bazooka", GetID("Bazooka") scans to index 1, caches
            // it and returns 1.
            for (int i = 0; i < Weapons.Length; i++)
            {
                if (Weapons[i].Name != key) continue;
                _weaponsID.Add(Weapons[i].Name, i);
                return i;
            }
            return -1;
        }
    }
}
