/*
 * Icon holder that swaps the sprite and resizes it to _size only when the name changes. Alpha sets
 * transparency directly, without a tween.
 */
using Other;
using UnityEngine;

namespace Survival.Widgets
{
	public class IconAspected : MonoBehaviour
	{
		#region Serialize
		[SerializeField] private UISprite _icon;
		[SerializeField] private float _size = 50f;	
		#endregion

		#region public
		public void Set(string value)
		{
			if (_icon.spriteName != value)
			{
				UISupport.SetSprite(_icon, value);
				UISupport.CorrectSize(_icon, _size);
			}
		}

		public void Alpha(float alpha)
		{
			_icon.alpha = alpha;
		}
		#endregion

	}
}
