/*
 * Implements a melee weapon. Attack sweeps a box, half the size of the weapon's BoxCollider on
 * each side, from CastTransform toward the target for a distance equal to the collider's x size,
 * against the damageable layer. It logs when something is hit and always returns true.
 */
using UnityEngine;
using System.Collections;

namespace PixelGTA.Scripts
{
    [RequireComponent(typeof(BoxCollider))]
    public class SwordHandler : WeaponHandler
    {
        public Transform CastTransform;
        private BoxCollider _col;

        protected override IEnumerator Start()
        {
            yield return base.Start();
            _col = GetComponent<BoxCollider>();
            Type = WeaponType.Sword;
        }

        public override bool Attack(Vector3 targetPosition)
        {
            var target = (targetPosition - CastTransform.position).normalized;
            RaycastHit hit;
            if (Physics.BoxCast(CastTransform.position, _col.size / 2, target, out hit, CastTransform.rotation,
                _col.size.x, StaticMethods.DamagableMask, QueryTriggerInteraction.Ignore))
            {
                Debug.Log("Hit!");
            }
            return true;
        }
    }
}
