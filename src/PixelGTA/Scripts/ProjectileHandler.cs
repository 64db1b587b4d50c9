/*
 * Implements a throwable weapon that keeps its own ammunition counters and uses the required
 * LineRenderer to draw a predicted arc from the hand every frame. Reload moves the whole reserve
 * into the current count with no capacity limit. Start records the starting counts that Refresh
 * restores.
 */
using System.Collections;
using System.Collections.Generic;
using PixelGTA.Scripts.ThirdPerson;
using UnityEngine;

namespace PixelGTA.Scripts
{
    [RequireComponent(typeof(LineRenderer))]
    public class ProjectileHandler : WeaponHandler, IHasAmmunition
    {
        private int _currentAmmunitionInitial;
        private LineRenderer _lineRenderer;
        private int _totalAmmunitionInitial;

        public Transform HandPosition;
        public GameObjectHolder ProjectileHolder;

        public System.Action UpdateInfo { get; set; }
        public int CurrentAmmunition { get; protected set; }
        public int TotalAmmunition { get; set; }

        public float Accuracy
        {
            get { return 1f; }
            set { }
        }

        /// <summary>
        /// Example: current 1 and total 3 become 4 and 0.
        /// </summary>
        public virtual bool Reload()
        {
            if (TotalAmmunition < 1) return false;
            CurrentAmmunition += TotalAmmunition;
            TotalAmmunition = 0;
            return true;
        }

        public void Refresh()
        {
            CurrentAmmunition = _currentAmmunitionInitial;
            TotalAmmunition = _totalAmmunitionInitial;
        }

        protected override IEnumerator Start()
        {
            // Fetched before the yield because Update can run while the Start coroutine is still
            // waiting, and ShowTrace needs the renderer.
            _lineRenderer = GetComponent<LineRenderer>();
            yield return base.Start();
            // World space, so the points set by ShowTrace are world positions rather than
            // positions relative to the weapon.
            _lineRenderer.useWorldSpace = true;
            _currentAmmunitionInitial = CurrentAmmunition;
            _totalAmmunitionInitial = TotalAmmunition;
        }

        private void Update()
        {
            // Draws with a fixed starting velocity of 30 on each axis.
            ShowTrace(new Vector3(30, 30, 30));
        }

        protected override void OnValidate()
        {
            base.OnValidate();
        }

        private void HitDamagable(Vector3 targetPosition) {}

        public override bool Attack(Vector3 targetPosition)
        {
            return true;
        }

        /// <summary>
        /// Steps forward in time with a fixed delta time. Each step records the position, adds
        /// gravity to the velocity, then moves the position by the velocity. With dt 0.02 and
        /// gravity -9.81 on y, the first step gives a y velocity of 29.8038 and raises y by about
        /// 0.596. The first point is the hand position itself.
        /// </summary>
        public void ShowTrace(Vector3 startVelocity)
        {
            Vector3 currentPosition = HandPosition.transform.position;
            Vector3 gravity = Physics.gravity;
            int steps = 20;
            _lineRenderer.SetVertexCount(steps);
            for (int i = 0; i < steps; i++)
            {
                _lineRenderer.SetPosition(i, currentPosition);
                startVelocity += gravity * Time.fixedDeltaTime;
                currentPosition += startVelocity * Time.fixedDeltaTime;
            }
        }
    }
}
