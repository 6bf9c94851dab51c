/*
 * Button with a text label; Set writes the text directly.
 */
using UnityEngine;

namespace Survival.Widgets
{
	public class LabeledButton : SimpleButton
	{
		#region serialize
		[SerializeField] private UILabel _label;
		#endregion

		#region public
		public void Set(string value)
		{
			_label.text = value;
		}	
		#endregion
	}
}
