/*
 * Horizontal stat bar with an optional text label. Set always writes the amount to the slider, and
 * writes the label text only when a label object is assigned.
 */
using UnityEngine;

namespace Survival.Widgets
{
	public class HorizontalStats : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UISprite _icon;
		[SerializeField] private UISlider _bar;
		[SerializeField] private UILabel _amount;
		#endregion

		#region public
		public void Set(float amount, string label)
		{
			SetAmount(amount);
			if (_amount != null)
			{
				SetLabel(label);
			}
		}

		private void SetAmount(float amount)
		{
			_bar.value = amount;
		}

		private void SetLabel(string label)
		{
			_amount.text = label;
		}
		#endregion
	}
}
