/*
 * Rotates this object each frame so it faces the player transform.
 */
using UnityEngine;

public class RCCChildFixedCam : MonoBehaviour {

	[HideInInspector]
	public Transform player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update (){

		transform.LookAt(player);

	}

}
