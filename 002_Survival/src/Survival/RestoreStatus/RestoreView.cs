/*
 * Restore window prefab that switches between a watch-video button and a no-internet notice.
 * NoInternet and HasInternet always show exactly one of the two. Only the close button is wired:
 * Listen registers its callback and Unlisten removes it.
 */
using System;
using Acme.Gui.Abstractions;
using JetBrains.Annotations;
using Survival.Widgets;
using UnityEngine;

namespace Survival.RestoreStatus
{
    [UsedImplicitly]
    public class RestoreView : AbstractWindowPrefab
    {
        [SerializeField] private SimpleButton _watchVideoButton;
        [SerializeField] private SimpleButton _closeButton;
        [SerializeField] private GameObject _noInternet;

        public override void Unlisten()
        {
            _closeButton.Unlisten();
        }

        public void Listen(Action onClose)
        {
            _closeButton.Listen(onClose);
        }

        public void NoInternet()
        {
            _watchVideoButton.gameObject.SetActive(false);
            _noInternet.SetActive(true);
        }

        public void HasInternet()
        {
            _watchVideoButton.gameObject.SetActive(true);
            _noInternet.SetActive(false);
        }
    }
}
