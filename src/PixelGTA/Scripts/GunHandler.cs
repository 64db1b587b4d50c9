/*
 * Implements a weapon that uses ammunition. Attack spends one round, plays the attack sound and
 * calls HitDamagable, which casts a randomly jittered ray toward the target, damages the HPHandler
 * it hits on the damageable layer and spawns an impact where the ray meets any default-layer
 * collider. When the magazine is empty, Attack calls Reload instead of firing, and Reload moves
 * rounds from the reserve into the magazine up to capacity. Start waits for the base coroutine,
 * fills the magazine, finds a shoot point and saves the starting values that Refresh later
 * restores. Each ammunition setter bounds its value and then invokes UpdateInfo.
 */
using UnityEngine;
using System.Collections;
using PixelGTA.Scripts.ThirdPerson;

namespace PixelGTA.Scripts
{
    public class GunHandler : WeaponHandler, IHasAmmunition
    {
        [SerializeField]
        private static readonly string EffectsName = "Impacts";

        /// <summary>
        /// Width of the random spread: each axis offset is drawn from plus or minus half of this
        /// value.
        /// </summary>
        [SerializeField]
        [Range(0, 0.5f)]
        private float _accuracy = 0.05f;
        [SerializeField]
        protected AudioClip ReloadSound;
        /// <summary>
        /// Static, so one impact holder is shared by every GunHandler and is looked up only once.
        /// </summary>
        [SerializeField]
        protected static ReusableGameObject Effects;
        [SerializeField]
        private int _currentAmmunition = 100;
        [SerializeField]
        private float _reloadTime = 0.5f;
        [SerializeField]
        protected Transform ShootPosition;
        [SerializeField]
        private int _totalAmmunition = 100;
        [SerializeField]
        private int _ammunitionCapacity = 1;

        /// <summary>
        /// Snapshot taken at the end of Start; Refresh restores these values.
        /// </summary>
        private float _accuracyInitial;
        private int _currentAmmunitionInitial;
        private int _totalAmmunitionInitial;

        /// <summary>
        /// Reused by both raycasts in HitDamagable; the second cast overwrites the first result.
        /// </summary>
        private RaycastHit _hit;
        private Vector3 _target;

        public float ReloadTime
        {
            get { return _reloadTime; }
            set { _reloadTime = value < 0 ? 0 : value; }
        }

        public float Accuracy
        {
            get { return _accuracy; }
            // The setter accepts values up to 1, which is wider than the Inspector slider limit of
            // 0.5.
            set { _accuracy = Mathf.Clamp(value, 0, 1f); }
        }

        /// <summary>
        /// Returns false when the reserve is empty or the magazine is full. Example: capacity 6,
        /// current 2, total 10 makes total 6 and current 6. With current 2 and total 3 instead,
        /// current becomes 5 and total 0. The reload sound plays only on success.
        /// </summary>
        public virtual bool Reload()
        {
            if (TotalAmmunition < 1 || CurrentAmmunition == AmmunitionCapacity) return false;
            if (CurrentAmmunition + TotalAmmunition > AmmunitionCapacity)
            {
                TotalAmmunition -= AmmunitionCapacity - CurrentAmmunition;
                CurrentAmmunition = AmmunitionCapacity;
            }
            else
            {
                CurrentAmmunition = CurrentAmmunition + TotalAmmunition;
                TotalAmmunition = 0;
            }
            StaticMethods.PlayAudioClip(AudioSource, ReloadSound);
            return true;
        }

        public int TotalAmmunition
        {
            get { return _totalAmmunition; }
            set
            {
                _totalAmmunition = value > 0 ? value : 0;
                if (UpdateInfo != null)
                {
                    UpdateInfo();
                }
            }
        }

        /// <summary>
        /// Invoked by every ammunition setter, so one Reload triggers it twice.
        /// </summary>
        public System.Action UpdateInfo { get; set; }

        public int CurrentAmmunition
        {
            get { return _currentAmmunition; }
            set
            {
                // Clamped to the current capacity, so when both values change, set
                // AmmunitionCapacity first.
                _currentAmmunition = Mathf.Clamp(value, 0, _ammunitionCapacity);
                if (UpdateInfo != null)
                {
                    UpdateInfo();
                }
            }
        }

        public int AmmunitionCapacity
        {
            get { return _ammunitionCapacity; }
            set
            {
                // The magazine always holds at least one round.
                _ammunitionCapacity = value > 1 ? value : 1;
                if (UpdateInfo != null)
                {
                    UpdateInfo();
                }
            }
        }

        public void Refresh()
        {
            CurrentAmmunition = _currentAmmunitionInitial;
            TotalAmmunition = _totalAmmunitionInitial;
            Accuracy = _accuracyInitial;
        }

        protected override IEnumerator Start()
        {
            yield return base.Start();
            // Fills the magazine before the snapshot below, so Refresh restores a full magazine.
            CurrentAmmunition = AmmunitionCapacity;
            if (!ShootPosition)
            {
                // Looks for a child named ShootPosition on the holder; if there is none, the
                // weapon's own transform is used.
                ShootPosition = Holder.transform.FindChild("ShootPosition");
                if (!ShootPosition)
                {
                    ShootPosition = transform;
                }
            }
            // Virtual, so a subclass such as BazookaHandler can point to its own holder.
            SetEffectHolder();
            _accuracyInitial = Accuracy;
            _currentAmmunitionInitial = CurrentAmmunition;
            _totalAmmunitionInitial = TotalAmmunition;
        }

        protected virtual void SetEffectHolder()
        {
            if (Effects != null)
            {
                return;
            }
            Effects = GameData.GetHolder(EffectsName);
        }

        protected virtual void HitDamagable(Vector3 targetPosition)
        {
            Vector3 accuracy = new Vector3();
            _target = targetPosition;
            // Uses the Vector3 indexer to fill x, y and z with independent offsets.
            for (int i = 0; i < 3; i++)
            {
                accuracy[i] = Random.Range(-0.5f * Accuracy, 0.5f * Accuracy);
            }
            Vector3 startPoint = ShootPosition.position;
            Vector3 target = ( targetPosition - startPoint ).normalized;
            // The offset is added to a unit direction. With Accuracy 0.05, each axis shifts by at
            // most 0.025. The cast reaches 50 units.
            if (Physics.Raycast(startPoint, target + accuracy, out _hit, 50f, StaticMethods.DamagableMask, QueryTriggerInteraction.Ignore))
            {
                _hit.collider.gameObject.GetComponent<HPHandler>().DealDamage(Damage, DamageType.Person,
                    Holder.transform);
            }
            // A second cast with the same direction against all default layers places the impact
            // at the first solid surface, whether or not anything was damaged.
            if (Physics.Raycast(startPoint, target + accuracy, out _hit, 50f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            {
                GameObject effect = Effects.Spawn(_hit.point, 0.1f);
                effect.GetComponent<ParticleSystem>().Play();
            }
        }

        /// <summary>
        /// An empty magazine makes this call reload and return false. Otherwise one round is spent
        /// before the hit is resolved, and the method returns true.
        /// </summary>
        public override bool Attack(Vector3 targetPosition)
        {
            if (CurrentAmmunition < 1)
            {
                Reload();
                return false;
            }
            CurrentAmmunition -= 1;
            StaticMethods.PlayAudioClip(AudioSource, AttackSound);
            HitDamagable(targetPosition);
            return true;
        }
    }
}
