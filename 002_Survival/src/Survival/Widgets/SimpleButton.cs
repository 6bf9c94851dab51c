/*
 * Base button for LoadButton, QuestButton and SimpleInteractableButton. Listen stores a callback
 * and registers Click. Click plays the optional sound through the injected AudioPlayer and then
 * invokes the callback. Unlisten removes the click and press handlers unless gameObject tests
 * false.
 */
using Acme.Helpers;
using System;
using UnityEngine;
using Other;
using Zenject;

namespace Survival.Widgets
{
	public class SimpleButton : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _onClickSound;

        private Action _callback;

        /// <summary>
        /// Zenject fills this field; Click uses it only when _onClickSound is set.
        /// </summary>
        [Inject]
        private AudioPlayer _audioPlayer;

        public virtual void Listen(Action click)
        {
            _callback = click;
            gameObject.ListenClick(Click);
        }

        public virtual void Listen(Action click, Action<bool> press)
        {
			_callback = click;
            gameObject.ListenClick(Click);
            gameObject.ListenPress(press);
        }

        public virtual void Unlisten()
        {
            if (!gameObject)
                return;

            gameObject.UnlistenClick();
            gameObject.UnlistenPress();
        }

        protected virtual void Click()
        {
            if (_onClickSound != null)
                _audioPlayer.Play(_onClickSound);

            _callback();
        }
    }
}
