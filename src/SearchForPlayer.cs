/*
 * Component whose Start and Update are empty, so adding it changes nothing.
 */
using UnityEngine;

public class SearchForPlayer : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
		
	}
}
