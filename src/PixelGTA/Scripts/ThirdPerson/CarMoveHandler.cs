/*
 * Controls a car by turning desired world-space movement into RCC motor and steering input, and
 * shows its HPHandler's health through smoke, glow and fire particles. It subscribes to the health
 * handler only while enabled. When DealDamageOnContact is set, it damages objects it collides with
 * that pass InFrontArc.
 */
using UnityEngine;

namespace PixelGTA.Scripts.ThirdPerson
{
    [RequireComponent(typeof(RCCCarControllerV2))]
    public class CarMoveHandler : VehicleMoveHandler, IRefreshable
    {
        public new static readonly VehicleType Type = VehicleType.Car;
        private RCCCarControllerV2 _carController;
        private HPHandler _hpHandler;
        private Vector3 _move;

        public bool DealDamageOnContact;

        public ParticleSystem Glow;

        public ParticleSystem Smoke;

        public ParticleSystem Fire;

        protected override void Awake()
        {
            base.Awake();
            _carController = GetComponent<RCCCarControllerV2>();
            _hpHandler = GetComponentInChildren<HPHandler>();
            // Fire is found by child name, and Smoke and Glow under Fire, so this hierarchy is
            // required unless the fields are assigned.
            if (!Fire)
                Fire = transform.FindChild("Fire").GetComponent<ParticleSystem>();
            if (!Smoke)
                Smoke = Fire.transform.FindChild("Smoke").GetComponent<ParticleSystem>();
            if (!Glow)
                Glow = Fire.transform.FindChild("Glow").GetComponent<ParticleSystem>();
        }

        private void OnEnable()
        {
            _hpHandler.UpdateHpStatus += UpdateHPStatus;
            _hpHandler.Death += Death;
        }

        private void OnDisable()
        {
            _hpHandler.UpdateHpStatus -= UpdateHPStatus;
            _hpHandler.Death -= Death;
        }

        /// <summary>
        /// Re-enables this component and the car's agent and stops all damage effects.
        /// </summary>
        public void Refresh()
        {
            enabled = true;
            GetComponent<NavMeshAgent>().enabled = true;
            Smoke.Stop();
            Glow.Stop();
            Fire.Stop();
        }

        public override void Move(Vector3 desiredMove)
        {
            // In local space, z is the forward part used as throttle and x the sideways part used
            // as steering. Throttle is left unchanged during a gear change.
            _move = transform.InverseTransformDirection(desiredMove);
            if(!_carController.changingGear)
                _carController.motorInput = _move.z;
            _carController.steerInput = _move.x;
        }

        /// <summary>
        /// Three bands by health fraction: above 67% no effects, above 33% smoke only, otherwise
        /// smoke, glow and fire, and the car is set burning. With TotalHP 300, the second SetOnFire
        /// argument is 2 * 300 / 3 / 10 = 20.
        /// </summary>
        private void UpdateHPStatus(float hp, float totalHP)
        {
            if (hp > 0.67*totalHP)
            {
                if(Smoke.isPlaying)
                    Smoke.Stop();
                if (Glow.isPlaying)
                    Glow.Stop();
                if (Fire.isPlaying)
                    Fire.Stop();
            }
            else if (hp > 0.33f*totalHP)
            {
                if(!Smoke.isPlaying)
                    Smoke.Play();
                if (Glow.isPlaying)
                    Glow.Stop();
                if (Fire.isPlaying)
                    Fire.Stop();
            }
            else
            {
                if(!Smoke.isPlaying)
                    Smoke.Play();
                if (!Glow.isPlaying)
                    Glow.Play();
                if (!Fire.isPlaying)
                    Fire.Play();
                const float dmg = 10;
                _hpHandler.SetOnFire(dmg, 2*_hpHandler.TotalHP/3/dmg);
            }
        }

        private void OnCollisionEnter(Collision col)
        {
            // Damage needs a rigidbody and an HPHandler on the hit object. Damage is the first
            // positive contact normal dotted with the relative velocity, times this car's mass,
            // divided by 20, and only one contact deals it. A dot of 5 with mass 1200 gives 300.
            if (!DealDamageOnContact || !StaticMethods.InFrontArc(transform, col.transform, 0.5f))
                return;
            
            var rigidbody = col.rigidbody;
            if (rigidbody == null)
                return;

            var hpHandler = col.gameObject.GetComponent<HPHandler>();
            if (!hpHandler)
                return;
            
            foreach (var contactPoint in col.contacts)
            {
                var dmg = Vector3.Dot(contactPoint.normal, col.relativeVelocity)*Rigidbody.mass/20;
                if (dmg > 0)
                {
                    hpHandler.DealDamage(dmg, DamageType.Person, transform);
                    break;
                }
            }
        }
    }
}
