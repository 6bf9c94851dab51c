/*
 * Quest entry button. Show binds a uid, icon and title and activates the object, and Hide
 * deactivates it. Highlight shows the signal object, fires the animator's "Show" trigger and sets
 * a flag that makes Update drive the pulsing icon every frame. Shade clears that flag and hides
 * the signal.
 */
using Acme.Helpers;
using Other;
using Survival.Models;
using UnityEngine;

namespace Survival.Widgets
{
    public class QuestButton : SimpleButton
    {
        [SerializeField]
        private PulsingIcon _pulsing;
        [SerializeField]
        private UISprite _iconSprite;
        [SerializeField]
        private GameObject _signal;
        [SerializeField]
        private UILabel _label;
        [SerializeField]
        private Animator _animator;

        public string Uid { get; private set; }

        private bool _highlight;

        public void Show(string uid, string icon, string title)
        {
            // Uid keeps its value after Hide until the next Show overwrites it.
            Uid = uid;
            UISupport.SetSprite(_iconSprite, icon);
            _label.text = title;
            gameObject.Activate();
        }

        public void Hide()
        {
            gameObject.Deactivate();
        }

        public void Highlight()
        {
            _signal.SetActive(true);
            _highlight = true;
            _animator.SetTrigger("Show");
        }

        public void Shade()
        {
            _highlight = false;
            _signal.SetActive(false);
        }

        private void Update()
        {
            if (_highlight)
            {
                _pulsing.Pulse(0.5f);
                _pulsing.UnPulse(0.5f);
            }
        }
    }
}
