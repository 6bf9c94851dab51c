/*
 * Clickable button that takes its sprite and label from itself or its children. The owner can set
 * both and bind a click.
 */
using System;
using Acme.Helpers;
using Other;
using UnityEngine;

namespace Survival.Widgets
{
	public class LabeledIconButton : MonoBehaviour
	{

		#region members
		private UISprite _icon;
		private UILabel _label;
		#endregion

		#region UnityCall
		
		/// <summary>
		/// GetComponentInChildren checks this object first and then its children, returning the
		/// first match. Set relies on these fields, so it must run after Awake.
		/// </summary>
		private void Awake()
		{
			_icon = GetComponentInChildren<UISprite>();
			_label = GetComponentInChildren<UILabel>();			
		}
		#endregion
		
		#region public
		public void Listen(Action click)
		{
			EventListenerHelper.ListenClick(gameObject, click);
		}

		public void Unlisten()
		{
			EventListenerHelper.UnlistenClick(gameObject);
		}

		public void Set(string icon, string value)
		{
			UISupport.SetSprite(_icon, icon);
			_label.text = value;
		}
		#endregion
	}
}
