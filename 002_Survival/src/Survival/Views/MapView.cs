/*
 * Map screen with five buttons. Listen hands each button its own callback, and Unlisten removes
 * all five. SetSocial swaps the sprite shown on the social button.
 */
using System;
using Acme.Gui.Abstractions;
using Other;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views {

    public class MapView : AbstractWindowPrefab {
        
        [SerializeField] private SimpleButton _game;
        [SerializeField] private SimpleButton _pause;
        [SerializeField] private UISprite _socialSprite;
        [SerializeField] private SimpleButton _social;
        [SerializeField] private SimpleButton _telegram;
        [SerializeField] private SimpleButton _instagram;

        public void Listen(Action onGame, Action onPause, Action onSocial, Action onTelegram, Action onInstagram) {
            _game.Listen(onGame);
            _pause.Listen(onPause);
            _social.Listen(onSocial);
            _telegram.Listen(onTelegram);
            _instagram.Listen(onInstagram);
        }

        public override void Unlisten() {
            _game.Unlisten();
            _pause.Unlisten();
            _social.Unlisten();
            _telegram.Unlisten();
            _instagram.Unlisten();
        }

        /// <summary>
        /// Only the sprite changes; the social button keeps whatever callback Listen gave it.
        /// </summary>
        public void SetSocial(string spriteName) {
            _socialSprite.SetSprite(spriteName);
        }
    }
}
