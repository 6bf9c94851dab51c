/*
 * Tab icon coloured from the gradient's end when selected and from its start when deselected.
 */
using UnityEngine;

namespace Survival.Widgets
{
	public class IconTab : IconButton
	{
		#region serialize
		[SerializeField] private Gradient _colors;		
		#endregion

		#region public
		public void Select()
		{
			_icon.color = _colors.Evaluate(1f);
		}

		public void Deselect()
		{
			_icon.color = _colors.Evaluate(0f);
		}
		#endregion
	}
}
