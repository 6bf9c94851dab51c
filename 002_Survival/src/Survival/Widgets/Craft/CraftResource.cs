/*
 * Resource slot that shows the held amount over the required amount using NGUI colour tags. When
 * too few are held, the held count turns red and the icon dims to 0.7 alpha; for example, require
 * 3 with total 1 shows the 1 in red.
 */
using Acme.Helpers;
using UnityEngine;

namespace Survival.Widgets.Craft
{
	public class CraftResource : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private IconAspected _icon;
		[SerializeField] private UILabel _label;			
		#endregion

		#region public
		public void Deactivate()
		{
			gameObject.Deactivate();
		}

		public void Set(string sprite, int require, int total)
		{
			gameObject.Activate();
			_icon.Set(sprite);

			if (require > total)
			{
				_icon.Alpha(0.7f);
				_label.text = $"[FF0000]{total}[BBBBBB]/[FFFFFF] {require}";
			}
			else
			{
				_icon.Alpha(1f);
				_label.text = $"{total}[BBBBBB]/[FFFFFF]{require}";
			}
		}

		public void ShowEmpty()
		{
			// Hides the content through transparency and empty text while the object itself stays
			// active.
			_icon.Alpha(0f);
			_label.text = string.Empty;
		}		
		#endregion
	}
}
