/*
 * Item detail panel that fills an icon, texts, count, weight and two labelled buttons, and slides
 * in and out by tweening its UIAnchor offset. Listen passes the two callbacks to the RectButtons.
 * Hide both slides the panel to the hidden offset and removes those listeners, so Listen must be
 * called again before the buttons react after a later Show. Attach reparents the panel under
 * another component while keeping its local transform values.
 */
using Acme.Helpers;
using DG.Tweening;
using Other;
using System;
using Survival.Models;
using UnityEngine;

namespace Survival.Widgets
{
    public class QuickInfo : MonoBehaviour
    {
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UILabel _heading;
        [SerializeField]
        private UILabel _subheading;
        [SerializeField]
        private UILabel _description;
        [SerializeField]
        private UILabel _count;
        [SerializeField]
        private UILabel _weight;

        [SerializeField]
        private RectButton _left;
        [SerializeField]
        private RectButton _right;

        [SerializeField]
        private UIAnchor _anchor;
        /// <summary>
        /// This field is private and has no SerializeField, so Unity does not serialize it and Show
        /// and Hide always use the defaults written in Settings.
        /// </summary>
        private Settings _settings = new Settings();


        public void Listen(Action leftButton, Action rightButton)
        {
            _left.Listen(leftButton);
            _right.Listen(rightButton);
        }

        public void Unlisten()
        {
            _left.Unlisten();
            _right.Unlisten();
        }

        public void Set(string icon, string heading, string subheading, string description, 
            int count, float weight, string left, string right)
        {
            UISupport.SetSprite(_icon, icon);
            _heading.text = heading;
            _subheading.text = subheading;
            _description.text = description;
            _count.text = count.ToString();
            // The custom format shows at most one decimal digit and then the quoted literal, so
            // 2.5 gives "2.5 kg." and 3 gives "3 kg."; the decimal separator follows the current
            // culture.
            _weight.text = weight.ToString("0.# 'kg.'");
            _left.Label(left);
            _right.Label(right);
        }

        public void Attach(MonoBehaviour parent)
        {
            transform.SetParent(parent.transform, false);
        }

        public void Show()
        {
            _anchor.DoOffset(_settings.Showed, _settings.ShowDuration)
                .SetEase(_settings.ShowEase);
        }

        public void Hide()
        {
            _anchor.DoOffset(_settings.Hidden, _settings.HideDuration)
                .SetEase(_settings.HideEase);

            Unlisten();
        }

        /// <summary>
        /// Both offsets use x = -300 and differ only in y (+120 shown, -120 hidden), so showing and
        /// hiding move the panel vertically. The OutBack ease overshoots slightly on entry.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public Vector2 Showed = new Vector2(-300f, 120f);
            public float ShowDuration = 0.5f;
            public Ease ShowEase = Ease.OutBack;
            public Vector2 Hidden = new Vector2(-300f, -120);
            public Ease HideEase = Ease.InExpo;
            public float HideDuration = 0.5f;
        }
    }
}
