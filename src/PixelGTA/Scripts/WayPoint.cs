/*
 * Node of a waypoint graph. On start it sets its tag, layer and trigger collider so trackers can
 * detect it, and drops any link to itself. NextWaypoint picks a random neighbour. On destroy it
 * removes itself from neighbours that link back and lowers its picker's Count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PixelGTA.Scripts
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(BoxCollider))]
	public class WayPoint : MonoBehaviour
	{
		private BoxCollider _box;
		public int ID;

		public WayPointType Type;

		public WayPointPicker WayPointPicker;
		public List<WayPoint> Waypoints = new List<WayPoint>();

		public GUIStyle LabelStyle { get; private set; }

		private void Start()
		{
			if (LabelStyle == null)
			{
				// Builds, only once, a label style with a 4x4 half-transparent white background.
				LabelStyle = new GUIStyle
				{
					normal =
					{
						textColor = Color.black,
						background = new Texture2D(4, 4)
					},
					alignment = TextAnchor.UpperCenter
				};
				for (int i = 0; i < LabelStyle.normal.background.width; i++)
				{
					for (int j = 0; j < LabelStyle.normal.background.height; j++)
					{
						LabelStyle.normal.background.SetPixel(i, j, new Color(1, 1, 1,0.5f));
					}
				}
				LabelStyle.normal.background.Apply();

			}
			gameObject.tag = GameData.WayPointTag;
			gameObject.layer = StaticMethods.WayPointLayer;
			GetComponent<BoxCollider>().isTrigger = true;
			if (Waypoints.Contains(this)) Waypoints.Remove(this);
		}

		public WayPoint NextWaypoint()
		{
			if (Waypoints.Count == 0) return null;
			// Integer Random.Range excludes the upper bound, so every neighbour has equal odds.
			int index = Random.Range(0, Waypoints.Count);
			return Waypoints[index];
		}

		private void OnDestroy()
		{
			if (Waypoints != null)
			{
				int c = Waypoints.Count;
				for (int i = 0; i < c; i++)
				{
					if (Waypoints[i])
						if (Waypoints[i].Waypoints.Contains(this)) Waypoints[i].Waypoints.Remove(this);
				}
			}

			WayPointPicker.Count--;
		}
	}
}
