/*
 * Gives vehicles a driver seat, an exit point and direct Rigidbody movement. Seating hides the
 * driver under the vehicle, and ejecting restores it at ExitPoint. GetOut tells listeners the
 * occupant must leave and is raised when a new driver takes an occupied seat or the vehicle dies.
 */
using UnityEngine;

namespace PixelGTA.Scripts.ThirdPerson
{
    public class VehicleMoveHandler : MoveHandler
    {
        public new static readonly VehicleType Type = VehicleType.Default;
        public PersonHandler Driver;
        public Transform ExitPoint;
        protected ExplodeCar ExplodeCar;
        protected Rigidbody Rigidbody;

        public event System.Action GetOut;

        protected virtual void Awake()
        {
            Rigidbody = GetComponent<Rigidbody>();
            ExplodeCar = StaticMethods.AddComponentIfNone<ExplodeCar>(gameObject);
            if (!ExitPoint)
                ExitPoint = transform.FindChild("ExitPoint");
        }

        public override void Move(Vector3 desiredMove)
        {
            // Input longer than 1 is clamped, so each call moves the body at most 0.1 units.
            if (desiredMove.magnitude > 1)
                desiredMove.Normalize();
            Rigidbody.MovePosition(Rigidbody.position + desiredMove*0.1f);
        }

        public override void Jump()
        {
        }

        public void GetOutVehicle()
        {
            if (!Driver)
                return;
            // The driver reappears at ExitPoint carrying the vehicle's velocity, and then the seat
            // is cleared.
            Driver.gameObject.SetActive(true);
            Driver.InVehicle = false;
            Driver.transform.parent = null;
            Driver.transform.position = ExitPoint.position;
            Driver.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
            Driver = null;
        }

        public void GetInVehicle(PersonHandler driver)
        {
            // Taking an occupied seat first raises GetOut so listeners can remove the current
            // driver.
            if (Driver && GetOut != null)
                GetOut();
            Driver = driver;
            Driver.InVehicle = true;
            Driver.transform.parent = transform;
            Driver.transform.localPosition = Vector3.zero;
            Driver.gameObject.SetActive(false);
        }

        public override void Death()
        {
            // Dying turns the renderers grey, explodes the car, signals occupants through GetOut
            // and disables this handler.
            StaticMethods.SetColor(GetComponentsInChildren<Renderer>(), Color.gray);
            ExplodeCar.ExplodeObject();
            if (GetOut != null)
                GetOut();
            enabled = false;
        }
    }
}
