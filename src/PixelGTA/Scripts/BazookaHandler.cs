/*
 * Turns the gun's hit step into a rocket launch. Instead of raycasting, each shot spawns an effect
 * from the "Rockets" holder at the shoot position, aims it at the target, and gives it a direction
 * and the attacking holder. Ammunition, reload and sound still come from GunHandler.Attack, which
 * calls the overridden HitDamagable.
 */
using System.Collections;
using System.Collections.Generic;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;

namespace PixelGTA.Scripts
{
    public class BazookaHandler : GunHandler
    {
        [SerializeField]
        private const string EffectsName = "Rockets";
        /// <summary>
        /// Static and redeclared here, so all bazookas share one rocket holder that is kept apart
        /// from the impacts holder in GunHandler.
        /// </summary>
        [SerializeField]
        protected static ReusableGameObject Effects;

        protected override void SetEffectHolder()
        {
            if (Effects != null)
            {
                return;
            }
            Effects = GameData.GetHolder(EffectsName);
        }

        protected override IEnumerator Start()
        {
            yield return base.Start();
            // Set after the base coroutine finishes, which is at least one frame after Start
            // begins.
            Type = WeaponType.Bazooka;
        }

        protected override void HitDamagable(Vector3 targetPosition)
        {
            Vector3 startPoint = ShootPosition.position;
            Vector3 target = ( targetPosition - startPoint ).normalized;
            GameObject effect = Effects.Spawn(startPoint);
            effect.transform.LookAt(targetPosition);
            effect.GetComponent<Propeller>().Direction = target;
            effect.GetComponent<BombSpawnHandler>().Attacker = Holder.transform;
        }
    }
}
