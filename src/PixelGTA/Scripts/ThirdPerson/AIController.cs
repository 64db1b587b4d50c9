/*
 * Drives a non-player character with a stack of per-frame actions. Update runs whichever action is
 * on top, and each action either pushes follow-up actions or pops itself when done, so the stack
 * works as a resumable plan. The default action walks or drives toward Target, which the waypoint
 * tracker's SetTarget event supplies. Damage events push an attack, and for cops a global search
 * event starts a coroutine that pushes an attack once the player is seen. Migrate moves control
 * between a person and a vehicle by re-parenting this object and reconfiguring the NavMeshAgent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PixelGTA.Scripts.ThirdPerson
{
    public class AIController : PersonController, IRefreshable
    {
        /// <summary>
        /// The plan stack. Every Push and Pop goes through StaticMethods, which also assigns
        /// CurrentActionName through its out parameter.
        /// </summary>
        [SerializeField]
        private readonly Stack<Action> _behaviour = new Stack<Action>();

        [SerializeField]
        private NavMeshAgent _agent;

        [SerializeField]
        private float _currentSpeed;

        [SerializeField]
        private HPHandler _hp;

        public string CurrentActionName;

        /// <summary>
        /// _idle and _timeBuffer hold StayIdle's state between frames: whether a pause has begun
        /// and how long it has lasted.
        /// </summary>
        private bool _idle;

        private Coroutine _lookForPlayerRoutine;

        /// <summary>
        /// The agent speed captured in SetControls, used as the cruising speed in CalculateSpeed.
        /// </summary>
        [SerializeField]
        private float _maxSpeed;

        private bool _started;

        private float _timeBuffer;

        [SerializeField]
        private WayPointTracker _wpt;

        /// <summary>
        /// Fraction of a leg, at each end, over which CalculateSpeed ramps the speed. The range
        /// keeps it above zero because CalculateSpeed divides by it.
        /// </summary>
        [Range(0.001f, 1f)]
        public float RampLength;

        public bool SlowDownBeforeTurn;

        /// <summary>
        /// Fraction of _maxSpeed that CalculateSpeed returns when the remaining fraction reaches
        /// zero.
        /// </summary>
        [Range(0.001f, 1f)]
        public float SpeedDelta;

        public Transform Target { get; set; }

        /// <summary>
        /// Clears the plan and target and re-enables the agent and this component. If the component
        /// was disabled, setting enabled runs OnEnable, which seeds the stack again.
        /// </summary>
        public void Refresh()
        {
            Target = null;
            _behaviour.Clear();
            _agent.enabled = true;
            enabled = true;
        }

        protected override void OnEnable()
        {
            // Unity calls OnEnable before Start, so Start is called here to resolve MoveHandler
            // and Person before SetControls uses them. The _started flag turns Unity's later Start
            // call into a no-op.
            if (!_started)
                Start();

            // GetToTarget is the bottom of the plan, and every other action is pushed above it.
            StaticMethods.Push(_behaviour, GetToTarget, out CurrentActionName);
            SetControls();
            SetWayPointTracker();

            if (Person.Type == PersonType.Cop)
            {
                GameData.StartSearchForPlayer += SearchForPlayer;
                GameData.StopSearchForPlayer += StopSearchForPlayer;
                // A cop enabled while a search is already running starts looking at once instead
                // of waiting for the next event.
                if (GameData.CopsBehaviour == CopsBehaviour.Searching)
                    SearchForPlayer();
            }
        }

        protected override void Start()
        {
            if (_started)
                return;

            MoveHandler = GetComponentInParent<MoveHandler>();

            if (MoveHandler is PersonHandler)
            {
                Person = (PersonHandler)MoveHandler;
                InVehicle = false;
            }
            else if (MoveHandler is VehicleMoveHandler)
            {
                Vehicle = (VehicleMoveHandler)MoveHandler;
                Vehicle.GetOut += GetOutVehicle;

                // A vehicle without a driver borrows a pedestrian from the "Pedestrians" holder.
                // The pedestrian is re-parented under this object with its local scale restored,
                // made the driver, linked back to its holder and deactivated while seated.
                if (!Person)
                {
                    var pedestrians = GameData.GetHolder("Pedestrians");
                    var pedestrian = pedestrians.ObjectHolder.RemoveFirstChild(transform.position);
                    var scale = pedestrian.transform.localScale;
                    pedestrian.transform.parent = transform;
                    pedestrian.transform.localScale = scale;
                    Person = pedestrian.GetComponent<PersonHandler>();
                    Vehicle.Driver = Person;
                    pedestrian.GetComponent<SpawnHandler>().Holder = pedestrians;
                    pedestrian.SetActive(false);

                    // Vehicle damage is also routed to OnTookDamage. _hp is then overwritten with
                    // the person's handler, so Death is wired only to the person.
                    _hp = Vehicle.GetComponentInChildren<HPHandler>();
                    _hp.TookDamage += OnTookDamage;
                }

                InVehicle = true;
            }

            // includeInactive is true because a borrowed driver has just been deactivated.
            _hp = Person.GetComponentInChildren<HPHandler>(true);
            _hp.Death += Death;
            _hp.TookDamage += OnTookDamage;

            _started = true;
        }

        protected void Update()
        {
            // Runs only the top action. Stack.Peek throws on an empty stack, so the stack must
            // hold an entry whenever this component updates.
            _behaviour.Peek()();
        }

        protected override void OnDisable()
        {
            ResetWayPointTracker();
            if (Person.Type == PersonType.Cop)
            {
                GameData.StartSearchForPlayer -= SearchForPlayer;
                GameData.StopSearchForPlayer -= StopSearchForPlayer;
            }
        }

        private void SetControls()
        {
            _agent = GetComponentInParent<NavMeshAgent>();
            // The agent's rotation is applied only while driving, while its position updates in
            // both modes.
            _agent.updateRotation = InVehicle;
            _agent.updatePosition = true;
            _maxSpeed = _agent.speed;
            _currentSpeed = _agent.speed;
        }

        private void SetWayPointTracker()
        {
            _wpt = MoveHandler.GetComponentInChildren<WayPointTracker>();
            _wpt.SetTarget += SetTarget;
        }

        private void ResetWayPointTracker()
        {
            _wpt = MoveHandler.GetComponentInChildren<WayPointTracker>();
            _wpt.SetTarget -= SetTarget;
        }

        /// <summary>
        /// Handler for the tracker's SetTarget event. _currentSpeed records the speed when the new
        /// target arrives, and CalculateSpeed ramps from it. On foot, a Random.Range(0, 10) value
        /// below 1 gives a one-in-ten chance of pausing in StayIdle first.
        /// </summary>
        public void SetTarget(Transform target, bool slowDownBeforeTurn)
        {
            Target = target;
            _currentSpeed = _agent.speed;
            _turnAhead = slowDownBeforeTurn;
            if (MoveHandler != Person)
                return;

            var random = Random.Range(0f, 10f);
            if (random < 1)
                StaticMethods.Push(_behaviour, StayIdle, out CurrentActionName);
        }

        private void GetTarget()
        {
            Target = _wpt.NextTarget;
        }

        protected override void Death()
        {
            // Clearing the plan and disabling the agent stops the actions and path following
            // before the base death handling runs.
            _behaviour.Clear();
            _agent.enabled = false;
            base.Death();
        }

        protected void OnTookDamage(Transform target, DamageType type)
        {
            // Damage with no type is ignored, as is damage whose source is this person or one of
            // its children.
            if (type == DamageType.None || target == Person.transform || target.IsChildOf(Person.transform))
                return;

            // Stops the search coroutine among any others, so a pending search cannot later
            // retarget the player over this attacker.
            StopAllCoroutines();

            // A driver gets out to fight. Pushed in this order, the stack runs AttackEnemy, then
            // GetToVehicle, then FindNearestWayPoint, so the character returns to its vehicle
            // after the fight.
            if (InVehicle)
            {
                StaticMethods.Push(_behaviour, FindNearestWayPoint, out CurrentActionName);
                StaticMethods.Push(_behaviour, GetToVehicle, out CurrentActionName);
                Migrate();
            }

            StaticMethods.Push(_behaviour, AttackEnemy, out CurrentActionName);
            Target = target;
        }

        protected void SearchForPlayer()
        {
            // Stopping first keeps at most one search coroutine running.
            StopSearchForPlayer();
            _lookForPlayerRoutine = StartCoroutine(LookForPlayer());
        }

        protected void StopSearchForPlayer()
        {
            if (_lookForPlayerRoutine != null)
                StopCoroutine(_lookForPlayerRoutine);
            _lookForPlayerRoutine = null;
        }

        /// <summary>
        /// Polls once per second. The loop ends only when CheckForPlayer succeeds or the coroutine
        /// is stopped.
        /// </summary>
        protected System.Collections.IEnumerator LookForPlayer()
        {
            var check = false;
            while (!check)
            {
                yield return new WaitForSeconds(1);
                check = CheckForPlayer();
            }

            HuntPlayer();
        }

        protected void HuntPlayer()
        {
            Target = GameData.Player.MoveHandler.transform;
            StaticMethods.Push(_behaviour, AttackEnemy, out CurrentActionName);
        }

        /// <summary>
        /// Fires only when a 25-unit ray straight ahead hits Target's own transform first;
        /// otherwise it keeps closing in through GetToTarget.
        /// </summary>
        private void AttackEnemy()
        {
            RaycastHit target;
            if (Physics.Raycast(MoveHandler.transform.position,
                    MoveHandler.transform.rotation * Vector3.forward, out target, 25,
                    Physics.AllLayers, QueryTriggerInteraction.Ignore)
                && target.collider.gameObject.transform == Target)
            {
                // GetOutVehicle pushes FindNearestWayPoint and StayIdle above this action, so on
                // later frames the attack resumes only after both pop.
                if (InVehicle)
                    GetOutVehicle();

                if (Person.Weapons.AmmunitionInfo.TotalAmmunition == 0)
                    Switch(true);

                Attack();
            }
            else
            {
                GetToTarget();
            }

            // The attack ends when the target is inactive, lacks an HPHandler or has no HP left. A
            // character with a vehicle heads back to its exit point and resumes the actions below.
            // One on foot takes the next waypoint and pushes FindNearestWayPoint.
            if (!Target.gameObject.activeInHierarchy ||
                !Target.GetComponent<HPHandler>() || Target.GetComponent<HPHandler>().HP <= 0)
            {
                if (Vehicle != null)
                    Target = Vehicle.ExitPoint;
                else
                    GetTarget();

                StaticMethods.Pop(_behaviour, out CurrentActionName);
                if (Vehicle == null)
                    StaticMethods.Push(_behaviour, FindNearestWayPoint, out CurrentActionName);
            }
        }

        /// <summary>
        /// Sees the player only within 30 units, when a ray from this body's collider centre hits
        /// the player's transform first and the player passes InFrontArc with 0.5. A player 40
        /// units away fails at the distance check before any ray is cast.
        /// </summary>
        protected bool CheckForPlayer()
        {
            var player = GameData.Player.MoveHandler.transform;
            var v = player.position - MoveHandler.transform.position;
            if (v.magnitude > 30) return false;
            var raycastStart = MoveHandler.GetComponent<Collider>().bounds.center;
            RaycastHit target;
            return Physics.Raycast(raycastStart, v.normalized, out target, 30, Physics.AllLayers,
                       QueryTriggerInteraction.Ignore)
                   && target.collider.transform == player && StaticMethods.InFrontArc(MoveHandler.transform, player, 0.5f);
        }

        /// <summary>
        /// Only a person on foot boards. Migrate hands control to the vehicle, then the tracker
        /// subscription is renewed for the vehicle's tracker, the first target is taken and the top
        /// action is popped.
        /// </summary>
        protected override void GetInVehicle()
        {
            if (InVehicle)
                return;

            Migrate();
            SetWayPointTracker();
            GetTarget();
            StaticMethods.Pop(_behaviour, out CurrentActionName);
        }

        protected override void GetOutVehicle()
        {
            // StayIdle ends up on top, so a character leaving a vehicle pauses for five seconds of
            // frame time before finding a pedestrian waypoint.
            StaticMethods.Push(_behaviour, FindNearestWayPoint, out CurrentActionName);
            StaticMethods.Push(_behaviour, StayIdle, out CurrentActionName);
            Migrate();
        }

        /// <summary>
        /// Switches the controlled body according to InVehicle. A driver is ejected through the
        /// base class and this object moves under the person; a pedestrian is seated and Vehicle
        /// becomes MoveHandler. Both paths disable the RCC controller and let InVehicle decide the
        /// vehicle agent and SlowDownBeforeTurn. SetControls runs last because GetComponentInParent
        /// must find the agent under the new parent.
        /// </summary>
        private void Migrate()
        {
            ResetWayPointTracker();
            if (InVehicle)
            {
                base.GetOutVehicle();
                transform.parent = Person.transform;
            }
            else
            {
                Vehicle.GetInVehicle(Person);
                MoveHandler = Vehicle;
                Vehicle.GetOut += GetOutVehicle;
                transform.parent = Vehicle.transform;
            }

            Vehicle.GetComponent<RCCCarControllerV2>().enabled = false;
            Vehicle.GetComponent<NavMeshAgent>().enabled = InVehicle;
            SlowDownBeforeTurn = InVehicle;
            SetControls();
        }

        /// <summary>
        /// Walks toward the exit point and boards once Person.IsNearVehicle is true and the person
        /// is at least 0.1 units from the exit point. GetInVehicle already pops this action, so the
        /// Pop here removes the entry beneath it as well.
        /// </summary>
        private void GetToVehicle()
        {
            Target = Vehicle.ExitPoint;
            GetToTarget();
            if (!Person.IsNearVehicle || Vector3.Distance(Person.transform.position, Vehicle.ExitPoint.position) < 0.1f)
                return;

            GetInVehicle();
            StaticMethods.Pop(_behaviour, out CurrentActionName);
        }
        
        /// <summary>
        /// Set for each target by the tracker; false makes CalculateSpeed return _maxSpeed.
        /// </summary>
        private bool _turnAhead = true;
        /// <summary>
        /// With r as the tracker's remaining fraction, speed goes linearly from _currentSpeed at r
        /// = 1 to _maxSpeed at r = 1 - RampLength. It holds _maxSpeed in between and falls to
        /// _maxSpeed * SpeedDelta at r = 0. Example: max 10, SpeedDelta 0.3, RampLength 0.2 and r =
        /// 0.1 give 0.1 * (3 - 10) / 0.2 + 10 = 6.5.
        /// </summary>
        private float CalculateSpeed()
        {
            if (!_turnAhead)
                return _maxSpeed;
            var remainingDistancePercent = _wpt.RemainingDistancePerCent;
            if (remainingDistancePercent < RampLength)
            {
                var speedUp = _maxSpeed*SpeedDelta;
                return (RampLength-remainingDistancePercent)*(speedUp-_maxSpeed)/RampLength + _maxSpeed;
            }
            if (remainingDistancePercent < 1-RampLength)
            {
                return _maxSpeed;
            }

            return (1 - remainingDistancePercent)*(_maxSpeed-_currentSpeed)/RampLength + _currentSpeed;
        }

        private void GetToTarget()
        {
            // A missing or inactive target pushes a waypoint search, which runs from the top of
            // the stack next frame while this action waits below it.
            if (Target != null && Target.gameObject.activeInHierarchy)
            {
                if(SlowDownBeforeTurn)
                    _agent.speed = CalculateSpeed();
                // SetDestination needs the agent placed on a NavMesh. The agent only plans the
                // path; motion goes through MoveHandler.Move using the desired velocity.
                if (_agent.isOnNavMesh)
                {
                    _agent.SetDestination(Target.position);
                    MoveHandler.Move(_agent.desiredVelocity);
                }
            }
            else
            {
                StaticMethods.Push(_behaviour, FindNearestWayPoint, out CurrentActionName);
            }
        }

        /// <summary>
        /// The first call starts the pause by zeroing Forward and setting Idle. Later calls add
        /// frame time and, after 5 seconds, clear Idle and pop. Animator calls are skipped while
        /// the person is inactive, but the timer still runs.
        /// </summary>
        private void StayIdle()
        {
            if (_idle)
            {
                _timeBuffer += Time.deltaTime;
                if (_timeBuffer < 5)
                    return;
                if (Person.isActiveAndEnabled)
                    Person.Animator.SetBool("Idle", false);
                StaticMethods.Pop(_behaviour, out CurrentActionName);
                _idle = false;
            }
            else
            {
                if (Person.isActiveAndEnabled)
                    Person.Animator.SetFloat("Forward", 0);
                if (Person.isActiveAndEnabled)
                    Person.Animator.SetBool("Idle", true);
                _timeBuffer = 0;
                _idle = true;
            }
        }

        /// <summary>
        /// Searches spheres of radius 10, 20, 30 and so on, with no upper limit, until one holds a
        /// waypoint of the right kind. The XOR accepts non-pedestrian waypoints while driving and
        /// pedestrian ones on foot, keeping the one closest to this transform. Every collider on
        /// the waypoint layer is expected to carry a WayPoint.
        /// </summary>
        private void FindNearestWayPoint()
        {
            WayPoint nearestWayPoint = null;
            var i = 1;
            while (nearestWayPoint == null)
            {
                var colliders = Physics.OverlapSphere(MoveHandler.transform.position, 10*i++,
                    StaticMethods.WayPointLayerMask, QueryTriggerInteraction.Collide);

                for (var j = 0; j < colliders.Length; j++)
                {
                    var wayPoint = colliders[j].GetComponent<WayPoint>();
                    if ((InVehicle ^ wayPoint.Type == WayPointType.Pedestrian) &&
                        (nearestWayPoint == null || Vector3.Distance(transform.position, wayPoint.transform.position) <
                         Vector3.Distance(transform.position, nearestWayPoint.transform.position)))
                    {
                        nearestWayPoint = wayPoint;
                    }
                }
            }

            _wpt.CreateRoute(nearestWayPoint, 3);
            GetTarget();
            StaticMethods.Pop(_behaviour, out CurrentActionName);
        }
    }
}
