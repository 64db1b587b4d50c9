/*
 * Spins the object about its world Y axis at 100 degrees per second, keeping its starting X and Z
 * angles.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Vector3 angle;

	// Use this for initialization
	void Start ()
    {
        angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update ()
    {
        angle.y += Time.deltaTime * 100;
        transform.eulerAngles = angle;
	}
}
