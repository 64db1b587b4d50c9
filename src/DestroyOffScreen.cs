/*
 * Every two seconds, destroys the object if it is farther from the main camera than the far clip
 * distance. The first instance to start caches the camera transform and that distance statically,
 * and all instances share them.
 */
using System.Collections;
using UnityEngine;

public class DestroyOffScreen : MonoBehaviour
{
	private static Transform _camTransform;

	private static float _far;

	// Use this for initialization
	private void Start()
	{
		if (!_camTransform)
		{
			var cam = Camera.main;
			_camTransform = cam.transform;
			_far = cam.farClipPlane;
		}

		StartCoroutine(CheckDistance());
	}

	private IEnumerator CheckDistance()
	{
		while (true)
		{
			if (Vector3.Distance(_camTransform.position, transform.position) > _far)
			{
				Destroy(gameObject);
			}

			yield return new WaitForSeconds(2f);
		}
	}
}
