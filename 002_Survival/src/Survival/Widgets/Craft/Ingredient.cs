/*
 * One ingredient slot in the craft panel, holding a sprite name and a count label that are both
 * set directly, with no resizing.
 */
using UnityEngine;

namespace Survival.Widgets.Craft
{
	public class Ingredient : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UISprite _icon;
		[SerializeField] private UILabel _count;
		#endregion

		#region public
		public void Set(string sprite, int count)
		{
			_icon.spriteName = sprite;
			_count.text = count.ToString();
		}
		#endregion
	}
}
