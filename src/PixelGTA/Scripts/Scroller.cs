/*
 * A horizontal strip over a WeaponCollection: the shop's weapon panels or the HUD's weapon icon.
 * With spawnItems the WeaponPanel template is cloned under Content into Count + 1 panels, panel 0
 * repeating the last weapon so the strip can wrap round without a jump. Switch moves one item and
 * Content glides there at the given speed per frame; on arrival the item is selected if asked and
 * OnScrollEnd fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PixelGTA.Scripts
{
	public class Scroller : MonoBehaviour
	{
		public Transform Content;
		public GameObject Template;
		public Image Icon;
		public float ItemWidth = 200f;

		private WeaponCollection _items;
		private float _speed;
		private bool _selectOnEnd;
		private Func<bool> _isLocked;
		private int _index;
		private int _panel;
		private bool _scrolling;

		public event Action OnScrollEnd;
		public event Action OnUpdate;

		public void SetScroller(WeaponCollection items, float speed, bool selectOnEnd = true, bool spawnItems = false,
			Func<bool> isLocked = null)
		{
			_items = items;
			_speed = speed;
			_selectOnEnd = selectOnEnd;
			_isLocked = isLocked;

			if (spawnItems && Template && Content)
			{
				for (var i = 0; i <= items.Count; i++)
				{
					var panel = Instantiate(Template) as GameObject;
					panel.name = Template.name + i;
					panel.transform.SetParent(Content, false);
					panel.transform.localPosition = new Vector3(i * ItemWidth, 0, 0);
					panel.SetActive(true);
				}
				// The template stays hidden, so GetComponentsInChildren finds the clones only.
				Template.SetActive(false);
			}
			Redraw();
		}

		public void Switch(bool forward)
		{
			if (_items == null || _items.Count == 0 || (_isLocked != null && _isLocked()))
				return;

			var count = _items.Count;
			if (forward)
			{
				// From the last item the strip jumps to panel 0, which shows that item too.
				if (_index == count - 1)
					SetContent(0);
				_index = (_index + 1) % count;
				_panel = _index + 1;
			}
			else
			{
				// Panel _index shows the item before; from the first item that is panel 0.
				_panel = _index;
				_index = (_index + count - 1) % count;
			}
			_scrolling = true;
		}

		/// <summary>
		/// Redraws from the collection's current weapon and raises OnUpdate.
		/// </summary>
		public void UpdateWeaponPanel()
		{
			Redraw();
			if (OnUpdate != null)
				OnUpdate();
		}

		// Shown again (the shop opened, the HUD back), the strip redraws with the points of now.
		private void OnEnable()
		{
			if (_items != null)
				UpdateWeaponPanel();
		}

		private void Update()
		{
			if (!_scrolling)
				return;

			if (Content)
			{
				var pos = Content.localPosition;
				var target = -_panel * ItemWidth;
				pos.x = Mathf.Abs(target - pos.x) <= _speed ? target : pos.x + (target > pos.x ? _speed : -_speed);
				Content.localPosition = pos;
				if (pos.x != target)
					return;
			}

			_scrolling = false;
			SetContent(_index + 1);
			if (_selectOnEnd)
				_items.CurrentWeaponID = _index;
			DrawIcon();
			if (OnScrollEnd != null)
				OnScrollEnd();
		}

		private void Redraw()
		{
			_scrolling = false;
			_index = _items.CurrentWeaponID < 0 ? 0 : _items.CurrentWeaponID;
			SetContent(_index + 1);
			DrawIcon();
		}

		private void SetContent(int panel)
		{
			_panel = panel;
			if (!Content)
				return;
			var pos = Content.localPosition;
			pos.x = -panel * ItemWidth;
			Content.localPosition = pos;
		}

		private void DrawIcon()
		{
			if (Icon && _index < _items.Count)
				Icon.sprite = _items[_index].Icon;
		}
	}
}
