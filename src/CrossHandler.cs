/*
 * Colours the four arms of an on-screen aiming cross by pushing the chosen colour to each arm's UI
 * Image. The arms are reached by index in a fixed order: 0 up, 1 right, 2 down, 3 left.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CrossHandler : MonoBehaviour
{
	[SerializeField]
	private Color _color = Color.black;

	public Cross CrossTransform = new Cross();

	/// <summary>
	/// Groups the four arm transforms so they serialize together as one inspector field.
	/// </summary>
	[Serializable]
	public class Cross
	{
		public Transform Down;

		public Transform Left;

		public Transform Right;

		public Transform Up;

		/// <summary>
		/// Gets the transforms.
		/// </summary>
		/// <value>
		/// The transforms.
		/// </value>
		public Transform[] Transforms
		{
			get { return new[] { Up, Right, Down, Left }; }
		}

		/// <summary>
		/// Gets or sets the transform at the specified index (0 up, 1 right, 2 down, 3 left).
		/// </summary>
		/// <param name="index">The index.</param>
		/// <exception cref="System.IndexOutOfRangeException">The index is not between 0 and 3.</exception>
		public Transform this[int index]
		{
			get
			{
				switch (index)
				{
					case 0:
						return Up;
					case 1:
						return Right;
					case 2:
						return Down;
					case 3:
						return Left;
					default:
						throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (index)
				{
					case 0:
						Up = value;
						break;
					case 1:
						Right = value;
						break;
					case 2:
						Down = value;
						break;
					case 3:
						Left = value;
						break;
					default:
						throw new IndexOutOfRangeException();
				}
			}
		}
	}

	#region Public Properties

	/// <summary>
	/// Gets or sets the color.
	/// </summary>
	/// <value>
	/// The color.
	/// </value>
	public Color Color
	{
		get { return _color; }
		set
		{
			_color = value;

			// Unassigned arms are skipped, and each assigned arm needs an Image component.
			for (var i = 0; i < 4; i++)
			{
				if (CrossTransform[i])
					CrossTransform[i].GetComponent<Image>().color = value;
			}
		}
	}

	#endregion

	/// <summary>
	/// Runs on inspector edits, so changing the serialized colour recolours the arms in the editor
	/// at once.
	/// </summary>
	private void OnValidate()
	{
		Color = _color;
	}
}
