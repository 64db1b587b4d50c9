/*
 * Abstract base for movement controllers. Subclasses must implement Move and Jump, while the
 * death, attack, reload and weapon-switch hooks do nothing by default, so each subclass overrides
 * only what it supports.
 */
using UnityEngine;

namespace PixelGTA.Scripts
{
	public abstract class MoveHandler : MonoBehaviour
	{
		public bool ApplyExtraTurn;

		public abstract void Move(Vector3 desiredMove);
		public abstract void Jump();

		public virtual void Death()
		{
		}

		public virtual void StartAttack()
		{
		}

		public virtual void StartAttack(Vector3 targetPosition)
		{
		}

		public virtual void StartReload()
		{
		}

		public virtual void StartSwitch(bool forward)
		{
		}
	}
}
