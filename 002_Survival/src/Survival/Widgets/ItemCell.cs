/*
 * Inventory slot that shows either an item sprite with a count label or a background placeholder
 * sprite and label, plus a selection frame. Sprites are reapplied only when the name changes, and
 * are sized to the larger side of the cell's own widget. Clicks bound with an index play a sound
 * before reaching the callback.
 */
using System;
using Acme.Helpers;
using Other;
using UnityEngine;
using Zenject;

namespace Survival.Widgets
{
	public class ItemCell : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UISprite _select;
		[SerializeField] private UISprite _icon;
		[SerializeField] private UISprite _backgroungIcon;
		[SerializeField] private UILabel _label;
		[SerializeField] private UILabel _backgroundLabel;
		[SerializeField] private AudioClip _clickSound;
		#endregion

		#region members
		[Inject]private AudioPlayer _player;
		private Action<int> _onClick;
		private float _size;
		private UIWidget _widget;
		/// <summary>
		/// Set to true once SetBackground has run; Clear then brings the placeholder back. Nothing
		/// here resets it, and DisableBackground only hides the placeholder.
		/// </summary>
		private bool _background;
		#endregion

		#region public
		public void Listen(int index, Action<int> onClick)
		{
			_onClick = onClick;
			EventListenerHelper.ListenClick(gameObject, Click, index);
		}

		/// <summary>
		/// This overload calls onClick directly, without the click sound.
		/// </summary>
		public void Listen(Action onClick)
		{
			EventListenerHelper.ListenClick(gameObject, onClick);
		}

		public void Unlisten()
		{
			EventListenerHelper.UnlistenClick(gameObject);
		}

		private void Click(int index)
		{
			_player.Play(_clickSound);
			_onClick(index);
		}

		public void Set(string icon, string label = null)
		{
			_icon.Activate();
			_label.Activate();

			Icon(icon);
			// The label was just activated. An empty label hides it again, while an unchanged text
			// leaves it shown without rewriting it.
			if (string.IsNullOrEmpty(label))
			{
				_label.Deactivate();
			}
			else if (_label.text != label)
			{
				_label.text = label;
				_label.Activate();
			}
			
			_backgroundLabel.Deactivate();
			_backgroungIcon.Deactivate();
			
			Deselect();
		}

		public void SetBackground(string icon, string label = null)
		{
			_backgroundLabel.Activate();
			_backgroungIcon.Activate();

			BackgroundIcon(icon);
			if (string.IsNullOrEmpty(label))
			{
				_backgroundLabel.Deactivate();
			}
			else if (_backgroundLabel.text != label)
			{
				_backgroundLabel.text = label;
				_backgroundLabel.Activate();
			}
			
			_icon.Deactivate();
			_label.Deactivate();

			Deselect();
		}

		private void BackgroundIcon(string value)
		{
			_background = true;
			if (_backgroungIcon.spriteName != value)
			{
				if (_widget == null)
				{
					_widget = GetComponent<UIWidget>();
				}
				_backgroungIcon.Activate();
				UISupport.SetSprite(_backgroungIcon, value);
				UISupport.CorrectSize(_backgroungIcon, Mathf.Max(_widget.width, _widget.height));
			}
		}

		private void Icon(string value)
		{
			// The size is the larger of the cell's width and height. The widget is looked up on
			// first need and then cached.
			if (_icon.spriteName != value)
			{
				if (_widget == null)
				{
					_widget = GetComponent<UIWidget>();
				}
				_icon.Activate();
				UISupport.SetSprite(_icon, value);
				UISupport.CorrectSize(_icon, Mathf.Max(_widget.width, _widget.height));
			}
		}

		public void Clear()
		{
			// Clearing the sprite name makes the next Set, even with the same icon, differ from
			// the current name, so the sprite is reapplied and resized.
			UISupport.SetSprite(_icon, string.Empty);
			_label.text = string.Empty;

			_icon.Deactivate();
			_label.Deactivate();
			_select.Deactivate();

			if (_background)
			{
				_backgroundLabel.Activate();
				_backgroungIcon.Activate();			
			}
		}

		public void DisableBackground()
		{
			_backgroundLabel.Deactivate();
			_backgroungIcon.Deactivate();		
		}

		public void Select()
		{
			if (_select != null)
			{
				_select.Activate();
			}
		}

		public void Deselect()
		{
			if (_select != null)
			{
				_select.Deactivate();
			}
		}		
		#endregion
	}
}
