/*
 * Machine station panel. On top of the base input container it registers an "Output" container,
 * and it adds a speed-up button to the shared header and collect wiring. It also switches between
 * a video button and a no-internet notice.
 */
using System;
using Containers;
using Containers.Models;
using Survival.Models;
using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
    public class MachinePanel : StationAbstractPanel
    {
        [SerializeField]
        private GameObject _videoButton;
        [SerializeField]
        private GameObject _noInternet;
        [SerializeField]
        private SimpleButton _speedUp;

        public override void ContainerRegister()
        {
            base.ContainerRegister();
            _containers.Add("Output", new Container(_cellInputPrefab, _gridInput));
        }

        /// <summary>
        /// The base Listen runs first to set the header, the collect callback and the drag item.
        /// </summary>
        public void Listen(string headerLable, Action onSpeedUp, Action onCollect, DragItem dragItem)
        {
            Listen(headerLable, onCollect, dragItem);
            _speedUp.Listen(onSpeedUp);
        }

        public override void Unlisten()
        {
            // The speed-up button is detached before the base panel detaches its collect button.
            _speedUp.Unlisten();
            base.Unlisten();
        }

        public void NoInternet()
        {
            _videoButton.SetActive(false);
            _noInternet.SetActive(true);
        }

        public void Internet()
        {
            _noInternet.SetActive(false);
            _videoButton.SetActive(true);
        }
    }
}
