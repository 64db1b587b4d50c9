/*
 * Declares a byte enum of weapon states; it is separate from the nested
 * WeaponHandler.WeaponStatus.
 */
using UnityEngine;
using PixelGTA.Scripts.ThirdPerson;

namespace PixelGTA.Scripts.ThirdPerson
{
    public enum WeaponStatus : byte
    {
        Free,
        Attacking,
        Reloading,
        Switching
    }
}
