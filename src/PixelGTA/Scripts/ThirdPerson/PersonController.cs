/*
 * Routes player actions to whichever MoveHandler has control, either the person on foot or a
 * vehicle. Start infers which one it is from the handler's type, and entering or leaving a vehicle
 * swaps MoveHandler, the Death subscription and the subscription to that vehicle's GetOut event.
 * While enabled, the controller listens for the current handler's HPHandler Death event and
 * disables itself when it fires.
 */
using UnityEngine;


namespace PixelGTA.Scripts.ThirdPerson
{
    public abstract class PersonController : MonoBehaviour
    {
        [SerializeField] private PersonHandler _person;
        [SerializeField] private VehicleMoveHandler _vehicle;

        protected bool InVehicle
        {
            get { return Person.InVehicle; }
            set { Person.InVehicle = value; }
        }

        public PersonHandler Person
        {
            get { return _person; }
            protected set { _person = value; }
        }
        public VehicleMoveHandler Vehicle
        {
            get { return _vehicle; }
            protected set { _vehicle = value; }
        }
        public MoveHandler MoveHandler;


        /// <summary>
        /// When starting in a vehicle, Person must already be set in the inspector, because setting
        /// InVehicle writes through to it.
        /// </summary>
        protected virtual void Start()
        {
            if(this.MoveHandler is PersonHandler)
            {
                Person = (PersonHandler) this.MoveHandler;
                InVehicle = false;
            }
            else if(this.MoveHandler is VehicleMoveHandler)
            {
                Vehicle = (VehicleMoveHandler) this.MoveHandler;
                Vehicle.GetOut += GetOutVehicle;

                InVehicle = true;
            }
        }

        /// <summary>
        /// Unity calls OnEnable before Start, so MoveHandler must be assigned in the inspector with
        /// an HPHandler on it or on a child.
        /// </summary>
        protected virtual void OnEnable()
        {
            var hp = this.MoveHandler.GetComponentInChildren<HPHandler>();
            hp.Death += Death;
        }

        protected virtual void OnDisable()
        {
            // Unity's object test is false for a destroyed handler as well as for null.
            if(this.MoveHandler)
            {
                var hp = this.MoveHandler.GetComponentInChildren<HPHandler>();
                hp.Death -= Death;
            }
        }

        public virtual void Switch(bool forward)
        {
            this.MoveHandler.StartSwitch(forward);
        }

        public virtual void Attack()
        {
            Vector3 position = this.MoveHandler.GetComponent<Collider>().bounds.center;
            Vector3 forward = this.MoveHandler.transform.rotation*Vector3.forward;
            RaycastHit hit;

            // Casts 50 units along the handler's facing against all layers, ignoring triggers; on
            // a hit the attack aims at the hit collider's centre, otherwise at the point 50 units
            // straight ahead.
            if(Physics.Raycast(position, forward, out hit, 50f, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                this.MoveHandler.StartAttack(hit.collider.bounds.center);
            }
            else
            {
                this.MoveHandler.StartAttack(position + 50*forward);
            }
        }

        public virtual void Jump()
        {
            this.MoveHandler.Jump();
        }

        public virtual void GetInOutVehicle()
        {
            if(InVehicle)
            {
                GetOutVehicle();   
            }
            else
            {
                GetInVehicle();
            }
        }

        protected virtual void GetInVehicle()
        {
            Vehicle = Person.GetVehicle();
            // A null result leaves the person in control and changes nothing else.
            if (Vehicle == null) return;

            this.MoveHandler.GetComponentInChildren<HPHandler>().Death -= Death;
            Vehicle.GetInVehicle(Person);
            this.MoveHandler = Vehicle;
            this.MoveHandler.GetComponentInChildren<HPHandler>().Death += Death;
            Vehicle.GetOut += GetOutVehicle;
        }
        protected virtual void GetOutVehicle()
        {
            // Control returns to the person before the vehicle releases them; the rotation reset
            // stands the person upright, and unsubscribing stops a later GetOut from this vehicle
            // from calling back here. Death moves from the vehicle to the person; AIController
            // listens to its person's Death itself, so that subscription is made once.
            this.MoveHandler.GetComponentInChildren<HPHandler>().Death -= Death;
            this.MoveHandler = Person;
            Vehicle.GetOutVehicle();
            Person.transform.rotation = Quaternion.identity;
            Vehicle.GetOut -= GetOutVehicle;
            var hp = this.MoveHandler.GetComponentInChildren<HPHandler>();
            hp.Death -= Death;
            hp.Death += Death;
        }

        protected virtual void Death()
        {
            enabled = false;
        }
    }
}
