/*
 * Keeps a shuffled list of inactive scene objects under one parent transform and hands them out.
 * SetChild returns an object to the pool, deactivated under the parent. RemoveChild and
 * RemoveFirstChild take an object out, reparent and place it, and activate it. The list is built
 * from the parent's children, given either directly or as the first object with a tag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PixelGTA.Scripts
{
	//Class for simplify getting random objects
	[System.Serializable]
	public class GameObjectHolder
	{
		public Transform Parent;

		public GameObjectHolder(Transform parent)
		{
			Parent = parent;
			var count = parent.childCount;
			GameObjects = new List<GameObject>(count);
			for (var i = 0; i < count; i++)
			{
				var obj = parent.GetChild(i).gameObject;

				GameObjects.Add(obj);
			}

			// The list is shuffled once here, so RemoveFirstChild hands out objects in a random
			// order.
			GameObjects = StaticMethods.Shuffle(GameObjects);
		}

		public GameObjectHolder(string parentTag)
		{
			Parent = GameObject.FindGameObjectWithTag(parentTag).transform;

			var count = Parent.childCount;
			GameObjects = new List<GameObject>(count);
			for (var i = 0; i < count; i++)
			{
				var obj = Parent.GetChild(i).gameObject;

				GameObjects.Add(obj);
			}

			GameObjects = StaticMethods.Shuffle(GameObjects);
		}

		public List<GameObject> GameObjects { get; private set; }

		/// <summary>
		/// Sets the child for holder
		/// </summary>
		/// <param name="child">The child.</param>
		/// <param name="worldPositionStays">if set to <c>true</c> [world position stays].</param>
		/// <returns></returns>
		public bool SetChild(GameObject child, bool worldPositionStays)
		{
			// An object already in the pool is rejected with false and left untouched.
			if (GameObjects.Contains(child))
				return false;

			GameObjects.Add(child);

			child.transform.SetParent(Parent, worldPositionStays);
			if (!worldPositionStays)
			{
				// Without world position kept, the object snaps to the parent's origin with no
				// rotation.
				child.transform.localPosition = Vector3.zero;
				child.transform.localRotation = Quaternion.identity;
			}

			child.SetActive(false);

			return true;
		}

		/// <summary>
		/// Removes the child from holder
		/// </summary>
		/// <param name="child">The child.</param>
		/// <param name="position">The position.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="worldPositionStays">if set to <c>true</c> [world position stays].</param>
		/// <returns></returns>
		public GameObject RemoveChild(GameObject child, Vector3 position, Transform parent = null, bool worldPositionStays = false)
		{
			GameObjects.Remove(child);
			child.transform.SetParent(parent, worldPositionStays);
			// The position is applied in world space after reparenting, so it holds under whatever
			// parent is given.
			child.transform.position = position;

			child.SetActive(true);
			return child;
		}

		/// <summary>
		/// Removes the first child.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="worldPositionStays">if set to <c>true</c> [world position stays].</param>
		/// <returns></returns>
		public GameObject RemoveFirstChild(Vector3 position, Transform parent = null, bool worldPositionStays = false)
		{
			// When only one object is left, it is cloned into the pool first, so taking it still
			// leaves one behind for later calls.
			if (GameObjects.Count == 1)
			{
				var newObj = Object.Instantiate(GameObjects[0]) as GameObject;
				SetChild(newObj, worldPositionStays);
			}

			return RemoveChild(GameObjects[0], position, parent, worldPositionStays);
		}
	}
}
