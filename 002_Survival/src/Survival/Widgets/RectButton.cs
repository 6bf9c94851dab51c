/*
 * Plain click button that finds its own UISprite and a child UILabel in Awake, forwards click
 * listeners, sets the label text, and shows an enabled or disabled look by tinting both white or
 * black.
 */
using Acme.Helpers;
using System;
using UnityEngine;

namespace Survival.Widgets
{
    public class RectButton : MonoBehaviour
    {
        private UISprite _button;
        private UILabel _label;

        private void Awake()
        {
            // Label, Activate and Deactivate rely on these lookups, so they need Awake to have run
            // first.
            _button = GetComponent<UISprite>();
            _label = GetComponentInChildren<UILabel>();
        }

        public void Listen(Action click)
        {            
            gameObject.ListenClick(click);
        }

        public void Unlisten()
        {
            gameObject.UnlistenClick();
        }

        public void Label(string value)
        {
            _label.text = value;
        }

        public void Activate()
        {
            _button.color = Color.white;
            _label.color = Color.white;
        }

        /// <summary>
        /// Deactivate only recolors; any click listener stays attached.
        /// </summary>
        public void Deactivate()
        {
            _button.color = Color.black;
            _label.color = Color.black;
        }
    }
}
