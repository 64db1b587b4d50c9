/*
 * Casts a short ray forward each frame. While it hits anything, a hint is drawn, and pressing E
 * sends Action to the hit object.
 */
using UnityEngine;

public class RCCEnterExitCamera : MonoBehaviour {

	private bool showGui = false;
	public float maxRayDistance = 2.0f;

	void Update (){

		Vector3 fwd = gameObject.transform.TransformDirection (Vector3.forward);
		RaycastHit hit;

		if (Physics.Raycast (transform.position, fwd, out hit, maxRayDistance)){
			showGui = true;

			// Trigger the "Action" function in main RCC object
			if (Input.GetKeyDown(KeyCode.E)){ 
				// DontRequireReceiver lets hit objects without an Action method ignore the press
				// without an error.
				hit.collider.gameObject.SendMessage("Action", SendMessageOptions.DontRequireReceiver);
			}
		}

		else{
			showGui = false;
		}

	}

	void OnGUI (){
		if (showGui) GUI.Label (new Rect( Screen.width - Screen.width / 1.7f , Screen.height - Screen.height / 1.4f ,800 ,100) , "Press ''E'' key to Use");
	}

}
