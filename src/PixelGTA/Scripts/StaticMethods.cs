/*
 * Shared helpers: layer indices and masks resolved once in the static constructor, horizontal
 * view-arc tests, and extension methods for transforms, renderers, components, action stacks,
 * audio and lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PixelGTA.Scripts
{
	[ExecuteInEditMode]
	public static class StaticMethods
	{
		static StaticMethods()
		{
			DamagableLayer = LayerMask.NameToLayer("Damageable");
			VehicleLayer = LayerMask.NameToLayer("Vehicle");
			WayPointLayer = LayerMask.NameToLayer("WayPoint");

			WayPointLayerMask = LayerMask.GetMask("WayPoint");
			DamagableMask = LayerMask.GetMask("Damageable","Vehicle");
		}

		public static int DamagableLayer;
		public static int VehicleLayer;
		public static int WayPointLayer;
		public static int WayPointLayerMask;
		public static int DamagableMask;

		public static bool InFrontArc(Transform watcher, Transform target, float angle = 0.5f)
		{
			// The threshold is clamped to 0..1 and compared with the dot of horizontal unit
			// vectors, where 1 is straight ahead and 0 is to the side. With 0.5 the target must
			// lie within 60 degrees of forward, so targets behind never pass. A target straight
			// above or below gives a dot of 0.
			if (angle < 0)
				angle = 0;
			else if (angle > 1)
				angle = 1;
			Vector3 watcherForward = new Vector3(watcher.forward.x, 0, watcher.forward.z).normalized;
			Vector3 targetDirection = target.position - watcher.position;
			Vector3 targetDirOnPlane = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
			//forward - 1, back -(-1), among
			float dot = Vector3.Dot(watcherForward, targetDirOnPlane);
			return dot >= angle;
		}

		/// <summary>
		/// Same test, but the heading comes from velocity. A velocity with no horizontal part gives
		/// a dot of 0.
		/// </summary>
		public static bool InFrontArc(Vector3 velocity, Transform watcher, Vector3 target, float angle = 0.5f)
		{
			if (angle < 0)
				angle = 0;
			else if (angle > 1)
				angle = 1;
			Vector3 watcherForward = new Vector3(velocity.x, 0, velocity.z).normalized;
			Vector3 targetDirection = target - watcher.position;
			Vector3 targetDirOnPlane = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
			//forward - 1, back -(-1), among
			float dot = Vector3.Dot(watcherForward, targetDirOnPlane);
			return dot >= angle;
		}

		public static Transform GetBaseParent(this Transform transform)
		{
			while (transform.parent != null)
			{
				transform = transform.parent;
			}
			return transform;
		}

		public static void SetColor(this Renderer[] renderers, Color color)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				// Renderer.materials returns per-renderer instances, so other objects sharing a
				// material keep their colour.
				Material[] materials = renderers[i].materials;
				for (int j = 0; j < materials.Length; j++)
				{
					materials[j].color = color;
				}
			}
		}

		public static T GetComponentInChildren<T>(this Component component, bool includeInactive, bool includeThis)
			where T : Component
		{
			var result = component.GetComponentInChildren<T>(includeInactive);
			// Uses this object's own component only when nothing was found and includeThis is set.
			if (!result && includeThis)
				result = component.GetComponent<T>();
			return result;
		}

		public static void Push(this Stack<System.Action> stack, System.Action action, out string methodName)
		{
			stack.Push(action);
			// Reports the method name of the action just pushed.
			methodName = stack.Peek().Method.Name;
		}

		public static System.Action Pop(this Stack<System.Action> stack, out string methodName)
		{
			System.Action action = stack.Pop();
			// Reports the method now on top, or an empty string once the stack is empty.
			methodName = stack.Count > 0 ? stack.Peek().Method.Name : string.Empty;
			return action;
		}

		public static void PlayAudioClip(this AudioSource audioSource, AudioClip clip)
		{
			if (!clip) return;
			audioSource.clip = clip;
			audioSource.PlayOneShot(audioSource.clip);
		}

		public static void PlayAudioClip(this AudioSource audioSource, AudioClip[] clips)
		{
			if (clips == null || clips.Length < 1) return;
			var index = GameData.Rng.Next(clips.Length);
			audioSource.PlayAudioClip(clips[index]);
		}

		public static List<T> Shuffle<T>(this List<T> list)
		{
			// Shuffles in place (Fisher-Yates) and returns the same list. With 3 items, index 2
			// swaps with a random index 0..2, then index 1 swaps with one from 0..1.
			int n = list.Count;
			while (n > 1)
			{
				n--;
				int k = GameData.Rng.Next(n + 1);
				T value = list[k];
				list[k] = list[n];
				list[n] = value;
			}
			return list;
		}

		public static T AddComponentIfNone<T>(this GameObject gameObject) where T : Component
		{
			T controller = gameObject.GetComponent<T>();
			return controller ? controller : gameObject.AddComponent<T>();
		}

		public static bool DestroyIfAny<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.GetComponent<T>();
			// The result reflects presence before removal, since Object.Destroy takes effect at
			// the end of the frame.
			bool result = component != null;
			if (component) Object.Destroy(component);
			return result;
		}
	}
}
