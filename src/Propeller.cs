/*
 * Once Direction is set, pushes the Rigidbody with Direction times ForcePower every tenth of a
 * second while the component stays enabled.
 */
using System.Collections;
using UnityEngine;


public class Propeller : MonoBehaviour
{
    private Vector3 _direction;
    private Rigidbody _rigidbody;
    public float ForcePower = 1f;


    void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    public Vector3 Direction
    {
        set
        {
            _direction = value;
            // Stops the previous loop so that only the newest direction is applied.
            StopAllCoroutines();
            StartCoroutine(Propell(_direction));
        }
        private get { return _direction; }
    }

    private IEnumerator Propell(Vector3 direction)
    {
        // Disabling a component does not stop its coroutines, so the loop checks enabled itself.
        while (enabled)
        {
            _rigidbody.AddForce(direction*ForcePower);
            yield return new WaitForSeconds(.1f);
        }
    }
}
