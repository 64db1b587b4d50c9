/*
 * Defines a camera component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class RCCCockpit_Camera : MonoBehaviour {



	// Use this for initialization
	void Start (){
	
	}
	
	// Update is called once per frame
	void Update (){
	
	}

}
