/*
 * Counter badge that fades in when the value rises from zero or below, fades out at zero and
 * shakes on other changes. Setting the same value again does nothing.
 */
using Acme.Helpers;
using DG.Tweening;
using UnityEngine;

namespace Survival.Widgets
{
	public partial class InfoShortcut : MonoBehaviour
	{
		#region serialize
		[SerializeField] private UIWidget _widget;
		[SerializeField] private UILabel _label;
		#endregion

		#region auxiliar members
		private int _previous = -1;
		#endregion

		#region public
		public void Set(int value)
		{
			if (_previous == value)
			{
				return;
			}

			// _previous starts at -1, so the first nonzero value shows the badge. For example, -1
			// to 3 shows it, 3 to 5 shakes it, 5 to 0 hides it and 0 to 2 shows it again.
			if (value == 0)
			{
				Hide();
			}
			else if (_previous < 1)
			{
				Show();
			}
			else
			{
				Highlight();
			}

			_previous = value;
			_label.text = value.ToString();
		}
		#endregion

		#region private
		private void Show()
		{
			_widget.Activate();
			// Killing the fade-out drops its completion callback, so a Show within half a second
			// of Hide cancels the deactivation.
			_widget.DOKill();
			_widget.DoAlpha(1f, 0.5f);
		}

		private void Hide()
		{
			_widget.DOKill();
			_widget.DoAlpha(0f, 0.5f).OnComplete(() => _widget.Deactivate());
		}

		private void Highlight()
		{
			// No shake is started while one is still running on the widget's transform, so shakes
			// do not pile up.
			if (!DOTween.IsTweening(_widget.transform))
			{
				_widget.transform.DOShakePosition(1f, 1f, 10, 90f);
			}
		}
		#endregion

	}
}
