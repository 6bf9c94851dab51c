/*
 * Three-label header holding the previous, current and next names, with next and previous buttons.
 * Set fills the labels, and Listen wires the two buttons to the owner's callbacks until Unlisten
 * is called.
 */
using System;
using UnityEngine;

namespace Survival.Widgets.Craft
{
	public class Header : MonoBehaviour
	{
		#region Serilize
		[SerializeField] private UILabel _current;
		[SerializeField] private UILabel _next;
		[SerializeField] private UILabel _previous;
		[SerializeField] private RectButton _buttonNext;
		[SerializeField] private RectButton _buttonPrevious;		
		#endregion

		#region public
		public void Listen(Action next, Action previous)
		{
			_buttonNext.Listen(next);
			_buttonPrevious.Listen(previous);
		}

		public void Unlisten()
		{
			_buttonNext.Unlisten();
			_buttonPrevious.Unlisten();
		}

		public void Set(string previous, string current, string next)
		{
			_previous.text = previous;
			_current.text = current;
			_next.text = next;
		}		
		#endregion
	}
}
