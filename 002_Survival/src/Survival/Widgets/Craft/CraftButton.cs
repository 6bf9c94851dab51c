/*
 * Craft button that fades its highlight and label colour between active and inactive looks, and
 * fills a progress bar while a craft runs. AnimateCraft fills the slider from 0 to 1, then
 * ResetValue drains it in a fifth of that time. Playing is true only during the fill.
 */
using System;
using Acme.Helpers;
using DG.Tweening;
using UnityEngine;

namespace Survival.Widgets.Craft
{
	public class CraftButton : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UISprite _active;
		[SerializeField] private UILabel _label;
		[SerializeField] private UISlider _slider;
		[SerializeField] private Color _activeColor;
		[SerializeField] private Color _inactiveColor;
		[SerializeField] private float _duration;			
		#endregion

		#region properties
		public bool Playing { get; private set; }
		#endregion

		#region public
		public void Activate()
		{
			// Killing with completion jumps any running fade to its end before the new fade
			// starts.
			_active.DOKill(true);
			_active.DoAlpha(1f, 0.25f);
			_label.DoColor(_activeColor, 0.25f);
		}

		public void Deactivate()
		{
			_active.DOKill(true);
			_active.DoAlpha(0f, 0.25f);
			_label.DoColor(_inactiveColor, 0.25f);
		}

		public void AnimateCraft()
		{
			Playing = true;
			DOVirtual
				.Float(0f, 1f, _duration, ChangeValue)
				.SetEase(Ease.Linear)
				.OnComplete(ResetValue);
		}

		private void ChangeValue(float value)
		{
			_slider.value = value;
		}

		private void ResetValue()
		{
			// Playing clears before the drain starts. With a _duration of 1, the button reads as
			// idle during the last 0.2 seconds of bar movement.
			Playing = false;
			DOVirtual
				.Float(1f, 0f, _duration * 0.2f, ChangeValue)
				.SetEase(Ease.Linear);
		}

		public void Listen(Action click)
		{
			EventListenerHelper.ListenClick(gameObject, click);
		}

		public virtual void Unlisten()
		{
			EventListenerHelper.UnlistenClick(gameObject);
		}
		#endregion
	}
}
