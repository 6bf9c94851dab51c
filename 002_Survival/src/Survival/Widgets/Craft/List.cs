/*
 * Label list for picking an entry. The chosen label is hidden, and a separate highlighted label
 * with the same text takes its place in the table. _last remembers the hidden label so the next
 * Select or Unselect can show it again.
 */
using System;
using Acme.Helpers;
using UnityEngine;

namespace Survival.Widgets.Craft
{
	public class List : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UILabel[] _labels;
		[SerializeField] private UILabel _selected;
		[SerializeField] private UISprite _selectedRect;
		private UILabel _last;
		[SerializeField] private UITable _container;		
		#endregion

		#region public
		public void Listen(Action<int> onClick)
		{
			for (var i = 0; i < _labels.Length; i++)
			{
				// Each label reports its position in _labels, whatever text Set gave it.
				EventListenerHelper.ListenClick(_labels[i].gameObject, onClick, i);
			}
		}
			
		public void Unlisten()
		{
			foreach (var label in _labels)
			{
				EventListenerHelper.UnlistenClick(label.gameObject);
			}
		}

		public void Set(string[] list)
		{
			for (var i = 0; i < list.Length; i++)
			{
				_labels[i].text = list[i];
				_labels[i].Activate();
			}

			for (var i = list.Length; i < _labels.Length; i++)
			{
				// Spare labels past the list are hidden only if they are currently active.
				if (_labels[i].gameObject.activeInHierarchy)
				{
					_labels[i].Deactivate();
				}
			}
			
			_container.Reposition();
		}

		public void Select(int index)
		{
			if (_last != null)
			{
				_last.Activate();
			}
			_labels[index].Deactivate();
			_last = _labels[index];
			// _selected is moved to sibling position index so the table's reposition lays it out
			// at that spot. Select(2) followed by Select(4) shows label 2 again and hides label 4.
			_selected.transform.SetSiblingIndex(index);
			_selected.Activate();
			_selectedRect.Activate();
			_selected.text = _labels[index].text;
			_container.Reposition();
		}

		public void Unselect()
		{
			if (_last == null)
			{
				return;
			}
			
			_last.Activate();
			_selected.Deactivate();
			_selectedRect.Deactivate();
			_last = null;
			_container.Reposition();
		}		
		#endregion
	}
}
