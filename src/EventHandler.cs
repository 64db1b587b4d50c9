/*
 * Exposes an array of UnityEvents to be set up in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventHandler : MonoBehaviour
{
	public UnityEvent[] Event;
}
