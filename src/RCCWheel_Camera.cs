/*
 * Defines a component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class RCCWheel_Camera : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
