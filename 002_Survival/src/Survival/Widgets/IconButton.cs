/*
 * Button with a sprite icon; a new sprite is applied and resized to _size only when its name
 * differs from the current one.
 */
using Other;
using UnityEngine;
using Zenject;

namespace Survival.Widgets
{
	public class IconButton : SimpleButton
	{
		#region Serialize		
		[SerializeField] protected UISprite _icon;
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
		#endregion
	}
}
