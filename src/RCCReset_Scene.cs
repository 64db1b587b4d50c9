/*
 * Reloads the currently loaded level each time the R key is released.
 */
using UnityEngine;

public class RCCReset_Scene : MonoBehaviour {

	// Use this for initialization
	void Start (){
	
	}
	
	// Update is called once per frame
	void Update () {

		// Reloading level if pressed R key.
		if(Input.GetKeyUp(KeyCode.R))
			Application.LoadLevel(Application.loadedLevel);

	}

}
