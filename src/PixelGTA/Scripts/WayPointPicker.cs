/*
 * Settings container for placing waypoints. Each WayPoint lowers Count when it is destroyed.
 */
using UnityEngine;

namespace PixelGTA.Scripts
{
	[DisallowMultipleComponent]
	public class WayPointPicker : MonoBehaviour
	{
		public bool ShowGizmos;

		public int Count;

		public Vector3 ColliderSize = Vector3.one;

		public Color GizmosColor = Color.red;

		public WayPointType Type;
		public WayPoint Wp;

		public bool StraightLine = true;
		public bool TwoWay = true;
	}
}
