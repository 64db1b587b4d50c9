// Stand-in for the Realistic Car Controller asset's RCCCarControllerV2 (no wheels, no gearbox).
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl;
    public float motorInput;
    public float steerInput;
    public bool changingGear;
    public RCCNGUIController gasPedal;
    public RCCNGUIController brakePedal;
    public RCCNGUIController leftArrow;
    public RCCNGUIController rightArrow;
    public float maxSpeed = 20f;
    public float turnRate = 90f;

    private Rigidbody _rigidbody;
    private bool _controlled;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (canControl)
        {
            if (gasPedal || brakePedal)
                motorInput = Pedal(gasPedal) - Pedal(brakePedal);
            else
                motorInput = Input.GetAxis("Vertical");
            if (leftArrow || rightArrow)
                steerInput = Pedal(rightArrow) - Pedal(leftArrow);
            else
                steerInput = Input.GetAxis("Horizontal");
            _controlled = true;
        }
        else if (_controlled)
        {
            // The driver has left: the car rolls to a stop.
            motorInput = 0;
            steerInput = 0;
            _controlled = false;
        }

        if (!_rigidbody)
            return;
        // Sets the body's velocity straight toward motorInput times maxSpeed, unlike the real
        // controller, which drives wheel colliders with motor torque.
        Vector3 velocity = Vector3.Lerp(_rigidbody.velocity, transform.forward * (motorInput * maxSpeed), 0.1f);
        velocity.y = _rigidbody.velocity.y;
        _rigidbody.velocity = velocity;
        // Turns only while moving, backwards when reversing.
        transform.Rotate(Vector3.up, steerInput * Mathf.Clamp(motorInput, -1f, 1f) * turnRate * Time.fixedDeltaTime);
    }

    private static float Pedal(RCCNGUIController pedal)
    {
        return pedal ? pedal.input : 0f;
    }
}
