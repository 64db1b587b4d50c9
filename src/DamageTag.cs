/*
 * Declares a byte-sized enum with three damage tags: Damageable, DamageableEnemy and
 * DamageableFriend.
 */
using UnityEngine;

public enum DamageTag : byte
{
    Damageable,
    DamageableEnemy,
    DamageableFriend
}
