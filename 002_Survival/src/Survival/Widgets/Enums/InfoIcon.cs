/*
 * Sets an info icon's sprite and resizes it to _size only when the sprite name changes. The fixed
 * left and right anchor offsets are reapplied on every call, even when the sprite stays the same.
 */
using Other;
using UnityEngine;

namespace Survival.Widgets.Enums
{
	public class InfoIcon : MonoBehaviour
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

			_icon.leftAnchor.absolute = -55;
			_icon.rightAnchor.absolute = -5;
		}		
		#endregion
	}
}
