/*
 * The camera rig: after the scripts' updates it stands at the player's position and turns its pivot
 * (rotationObject). Follow eases the pivot's yaw toward the player's, TouchPad turns it by the
 * Mouse X and Mouse Y axes within the turning settings' limits. The scroller, the pivot's child
 * carrying the camera, is set at its distance by MCScrollCS or MCScroll.
 */
using UnityEngine;

public class MasterCameraCS : MonoBehaviour
{
	public enum CameraRotation
	{
		Follow,
		TouchPad
	}

	public Transform player;
	public CameraRotation cameraRotationMode = CameraRotation.TouchPad;
	public Transform rotationObject;
	public Transform scroller;
	public Camera cam;
	public Transform[] cameraColliders = new Transform[0];
	public float preferredDistance = 5f;
	public LayerMask collisionLayerMask = 1;
	public ButtonHorizontal buttonHorizontal = new ButtonHorizontal();
	public ButtonVertical buttonVertical = new ButtonVertical();
	public float followSpeed = 5f;

	private float _yaw;
	private float _pitch;

	private void Start()
	{
		if (!rotationObject)
			return;
		_yaw = Wrap(rotationObject.eulerAngles.y);
		_pitch = Wrap(rotationObject.eulerAngles.x);
	}

	private void LateUpdate()
	{
		if (!player || !rotationObject)
			return;

		transform.position = player.position;

		if (cameraRotationMode == CameraRotation.Follow)
		{
			_yaw += Wrap(player.eulerAngles.y - _yaw) * Mathf.Clamp01(followSpeed * Time.deltaTime);
		}
		else
		{
			_yaw += Input.GetAxis("Mouse X") * buttonHorizontal.mouseSensitivity;
			_pitch -= Input.GetAxis("Mouse Y") * buttonVertical.mouseSensitivity;
		}

		if (_yaw < -360f)
			_yaw += 360f;
		else if (_yaw > 360f)
			_yaw -= 360f;
		_yaw = Mathf.Clamp(_yaw, buttonHorizontal.minimumAngle, buttonHorizontal.maximumAngle);
		_pitch = Mathf.Clamp(_pitch, buttonVertical.minimumAngle, buttonVertical.maximumAngle);

		rotationObject.rotation = Quaternion.Euler(_pitch, _yaw, 0f);
	}

	/// <summary>
	/// An angle brought into -180 to 180 degrees.
	/// </summary>
	private static float Wrap(float angle)
	{
		return ((angle % 360f) + 540f) % 360f - 180f;
	}
}
