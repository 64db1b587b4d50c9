/*
 * Ramps input toward 1 while the button is held and back toward 0 when it is released, at
 * sensitivity units per second.
 */
using UnityEngine;

public class RCCNGUIController : MonoBehaviour {

	public float input = 0;
	public float sensitivity = 3;
	bool pressing = false;

	// Use this for initialization
	void Start () {
	
	}

	// Called when the button is pressed or released
	void OnPress(bool isPressed){

		if(isPressed)
			pressing = true;
		else
			pressing = false;

	}
	
	// Update is called once per frame
	void Update () {

		// At sensitivity 3, a full ramp from 0 to 1 takes about a third of a second.
		if(pressing)
			input = input +  Time.deltaTime * sensitivity;
		else
			input = input - (Time.deltaTime * sensitivity);

		 if(input < 0)
			input = 0;

		if(input > 1)
			input = 1;


	}

}
