/*
 * Base MonoBehaviour for weapons held by a PersonHandler. It stores the type, status, damage,
 * icon, name and attack sounds, and its virtual Attack overloads return false unless a subclass
 * overrides them. Start is a coroutine that waits until the end of the first frame before reading
 * the holder's AudioSource, so Holder must be assigned by then. Subclasses yield on base.Start
 * before doing their own setup.
 */
using UnityEngine;
using System.Collections;

namespace PixelGTA.Scripts
{
    public class WeaponHandler : MonoBehaviour
    {
        //weapons
        public enum WeaponType : byte
        {
            Unarmed,
            Sword,
            Pistol,
            Automat,
            Bazooka,
            Projectile
        }

        public enum WeaponStatus : byte
        {
            Free,
            Attacking,
            CoolDown
        }

        [SerializeField]
        private WeaponType _type;
        [SerializeField]
        protected AudioClip[] AttackSound;

        protected WeaponStatus _status;
        protected AudioSource AudioSource;
        public int Damage;
        public Sprite Icon;
        public string WeaponName;

        public ThirdPerson.PersonHandler Holder { get; internal set; }

        public WeaponType Type
        {
            get { return _type; }
            protected set { _type = value; }
        }

        public WeaponStatus Status
        {
            get { return _status; }
            protected set { _status = value; }
        }

        /// <summary>
        /// Any weapon that implements IHasAmmunition counts as a gun, including ProjectileHandler.
        /// </summary>
        public bool IsGun()
        {
            return this is IHasAmmunition;
        }

        protected virtual IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            AudioSource = Holder.GetComponent<AudioSource>();
        }

        public virtual bool Attack()
        {
            return false;
        }

        public virtual bool Attack(Vector3 targetPosition)
        {
            return false;
        }

        protected virtual void OnValidate()
        {
            Type = _type;
        }
    }
}
