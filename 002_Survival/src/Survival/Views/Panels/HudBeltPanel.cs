/*
 * HUD belt bar that passes storage, click and refresh calls to its container display and slides it
 * off screen and back.
 */
using System;
using Acme.Gui.Abstractions;
using DG.Tweening;
using Survival.Widgets;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels {

    public class HudBeltPanel : AbstractPanel {

        [SerializeField] private ContainerDisplay _belt;

        private float _baseY;

        private void Awake() {
            // The y position placed in the scene is saved, so hiding can later return the belt to
            // where it was placed.
            _baseY = _belt.transform.localPosition.y;
        }

        public void Listen(Action<int> onBelt) {
            _belt.Listen(onBelt);
        }
        
        public void Initialize(Containers.IStorage beltStorage) {
            _belt.Initialize(beltStorage);
        }

        public void OnHideBeltBar(bool state) {
            // Stopping a running slide first keeps two moves from overlapping. true drops the belt
            // to y -500 over 0.5 s, and false returns it to the saved y over 0.3 s.
            _belt.transform.DOKill();
            if (state) {
                _belt.transform.DOLocalMoveY(-500f, 0.5f).SetEase(Ease.InBack);
            }
            else {
                _belt.transform.DOLocalMoveY(_baseY, 0.3f).SetEase(Ease.OutBack);
            }
        }

        public void Refresh() {
            _belt.Refresh();
        }
        
    }
}
