/*
 * Drives one reward box. Set loads the contents hidden, and Listen wires a click that reports the
 * box's index. Open then plays a press, lid-off and reveal animation built with DOTween. The
 * switch to the open sprite happens inside that sequence, through OpenBox, when the press-down
 * tween finishes. Building the sequence binds the completion callback stored by Listen, so Listen
 * must run before the first Open.
 */
using System;
using Acme.Helpers;
using DG.Tweening;
using Other;
using UnityEngine;

namespace Survival.Widgets
{
	public class Box : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UISprite _box;
		[SerializeField] private UISprite _item;
		[SerializeField] private UISprite _video;
		[SerializeField] private UISprite _top;
		[SerializeField] private UISprite _count;
		[SerializeField] private UILabel _label;
		[SerializeField] private GameObject _loading;		
		[SerializeField] private AnimationCurve _curveClick;
		[SerializeField] private AnimationCurve _curveClickAfter;
		[SerializeField] private AnimationCurve _curveOpen;
		[SerializeField] private AnimationCurve _curveVisible;
		[SerializeField] private AnimationCurve _curveMove;
		/// <summary>
		/// Phase lengths in seconds. Open uses them as tween lengths and also adds them up into
		/// insert times. With the defaults the lid starts lifting at 0.9s, the item at 1.3s and the
		/// count at 1.3 + 0.3 × 0.7 = 1.51s, and the count's move ends at 1.81s.
		/// </summary>
		[SerializeField] private float _durationClick = 0.2f; 
		[SerializeField] private float _durationClickAfter = 0.7f; 
		[SerializeField] private float _durationOpen = 0.4f; 
		[SerializeField] private float _durationVisible = 0.3f; 
		#endregion

		#region properties
		/// <summary>
		/// True when the video marker was turned on by the last Set call.
		/// </summary>
		public bool Video => _video.gameObject.activeSelf;
		#endregion

		#region members
		/// <summary>
		/// Kept alive by SetAutoKill(false), so each Open can restart it instead of building a new
		/// one.
		/// </summary>
		private Sequence _sequence;
		private int _index;
		private bool _active = true;
		private Action _onComplete;
		#endregion

		#region public
		/// <summary>
		/// Resets the box to its closed look. The item and count become fully transparent so only
		/// the Open sequence reveals them, and the lid stays hidden until OpenBox shows it.
		/// </summary>
		public void Set(int index, bool video, string icon, string amount)
		{
			_index = index;
			GameObjectHelpers.Deactivate(_top);
			UISupport.SetSprite(_item, icon);
			_item.color = new Color(1f, 1f, 1f, 0f);
			_label.text = amount;
			_count.color = new Color(1f, 1f, 1f, 0f);
			_box.spriteName = "box_close";
			_video.gameObject.SetActive(video);
		}

		public void Listen(Action<int> callback, Action onComplete)
		{
			// The index is passed by value at this point, so Set must run first for clicks to
			// report the right box.
			EventListenerHelper.ListenClick(gameObject, callback, _index);
			_onComplete = onComplete;
		}

		public void Unlisten()
		{
			EventListenerHelper.UnlistenClick(gameObject);
			_onComplete = null;
		}
		
		/// <summary>
		/// The sequence is built only once, kept after it completes and replayed from the start
		/// afterwards, so later changes to durations or positions are not picked up.
		/// </summary>
		public void Open()
		{
			_box.spriteName = "box_close";
			_top.gameObject.SetActive(false);

			if (_sequence == null)
			{
				var color = Color.white;

				// Move targets come from positions at build time. The lid rises to 0.5 above the
				// box and fades to zero alpha. The item then rises 0.125 and fades in, and the
				// count drops 0.05 while fading in.
				_sequence = DOTween
					.Sequence()
					.Append(transform
						.DOMove(transform.position - new Vector3(0f, 0.1f), _durationClick)
						.SetEase(_curveClick)
						.OnComplete(OpenBox))
					.Append(transform
						.DOMove(transform.position, _durationClickAfter)
						.SetEase(_curveClickAfter))
					.Insert(_durationClick + _durationClickAfter, _top.transform
						.DOMove(transform.position + new Vector3(0f, 0.5f), _durationOpen)
						.SetEase(_curveOpen))
					.Insert(_durationClick + _durationClickAfter, _top
						.DoColor(color - new Color(0f, 0f, 0f, 1f), _durationOpen)
						.SetEase(_curveOpen))
					.Insert(_durationClick + _durationClickAfter + _durationOpen, _item.transform
						.DOMove(_item.transform.position + new Vector3(0f, 0.125f), _durationVisible)
						.SetEase(_curveMove))
					.Insert(_durationClick + _durationClickAfter + _durationOpen, _item
						.DoAlpha(1f, _durationVisible)
						.SetEase(_curveVisible))
					.Insert(_durationClick + _durationClickAfter + _durationOpen + _durationVisible * 0.7f, _count
						.DoAlpha(1f, _durationVisible * 0.5f)
						.SetEase(_curveVisible))
					.Insert(_durationClick + _durationClickAfter + _durationOpen + _durationVisible * 0.7f, _count.transform
						.DOMove(_count.transform.position + new Vector3(0f, -0.05f), _durationVisible)
						.SetEase(_curveMove))
					.OnComplete(_onComplete.Invoke)
					.SetAutoKill(false);

				// _onComplete.Invoke was bound to the delegate instance held when the sequence was
				// built, so clearing the field here does not stop the completion call. It does
				// remove the click listener, so later clicks no longer reach the callback.
				Unlisten();
			}

			// Restart replays from time zero, which runs OpenBox and the completion callback again
			// on every Open.
			_sequence.Restart();
		}

		public void IsLoading(bool state)
		{
			_loading.SetActive(state);
		}

		public void Locked()
		{
			// Shakes for 2 seconds with strength 10, vibrato 10 and randomness 90. This tween is
			// not stored in _sequence and leaves the sprites unchanged.
			transform.DOShakePosition(2f, 10f, 10, 90f);
		}	
		#endregion

		#region private
		/// <summary>
		/// Runs when the press-down tween ends. It swaps to the open sprite and shows the lid so
		/// the inserted tweens can lift and fade it.
		/// </summary>
		private void OpenBox()
		{
			_box.spriteName = "box_open";
			_top.gameObject.SetActive(true);
		}
		#endregion
	}
}
