/*
 * Shows player health, thirst and hunger on the HUD and exposes the hunger and thirst restore
 * buttons. Refresh pushes a PlayerStatus into the slider, the status grid and the two pulsing
 * heart icons. Listen routes a press on either restore button to one callback, tagged with its
 * RestoringType and the pressed button. The caller then drives that button's visibility, loading
 * and locked states through the other public methods.
 */
using System;
using Acme.Gui.Abstractions;
using DG.Tweening;
using Survival.Models;
using Survival.Widgets;
using Survival.Widgets.Enums;
using UnityEngine;

namespace Survival.Views.Panels
{
    public class HudHealthBar : AbstractPanel
    {
        [SerializeField]
        private UISlider _healthBar;
        [SerializeField]
        private StatusGrid _statusGrid;
        [SerializeField]
        private PulsingIcon _hearthIcon;
        [SerializeField]
        private PulsingIcon _hearthBackground;
        [SerializeField]
        private UIGrid _restoreGrid;
        [SerializeField]
        private LoadButton _restoreHunger;
        [SerializeField]
        private LoadButton _restoreThirst;

        public void Refresh(PlayerStatus status)
        {
            // The slider uses a fixed scale of 100, while the hearts use the ratio to
            // Health.Maximum. For example, 60 of 120 sets the slider to 0.6 but passes 0.5 to the
            // hearts.
            Set(status.Health.Value / 100f);
            _statusGrid.Refresh(status.Thirst);
            _statusGrid.Refresh(status.Hunger);
            _hearthIcon.Pulse((float)status.Health.Value / status.Health.Maximum);
            _hearthBackground.UnPulse((float)status.Health.Value / status.Health.Maximum);
        }

        private void Set(float value)
        {
            _healthBar.value = value;
        }

        public void Listen(Action<RestoringType, LoadButton> onButton)
        {
            _restoreHunger.Listen(() => onButton(RestoringType.Hunger, _restoreHunger));
            _restoreThirst.Listen(() => onButton(RestoringType.Thirst, _restoreThirst));
        }

        public override void Unlisten()
        {
            _restoreHunger.Unlisten();
            _restoreThirst.Unlisten();
            Debug.Log("[HealthBar] Unlisten");
        }

        public void HungerRestoringActive(bool active)
        {
            // This acts only on an actual change, and it repositions the grid only when a button
            // appears. Repeated calls with the same value therefore do nothing.
            if (_restoreHunger.gameObject.activeSelf != active)
            {
                _restoreHunger.gameObject.SetActive(active);
                if (active)
                {
                    _restoreGrid.Reposition();
                }
            }
        }
        public void ThirstRestoringActive(bool active)
        {
            if (_restoreThirst.gameObject.activeSelf != active)
            {
                _restoreThirst.gameObject.SetActive(active);
                if (active)
                {
                    _restoreGrid.Reposition();
                }
            }
        }

        /// <summary>
        /// Forwards the loading flag to the thirst button's own loading display, and HungerLoading
        /// does the same for hunger.
        /// </summary>
        public void ThirstLoading(bool state)
        {
            _restoreThirst.IsLoading(state);
        }
        public void HungerLoading(bool state)
        {
            _restoreHunger.IsLoading(state);
        }

        public void ThirstRestoringLocked()
        {
            // Completing any running tween first keeps these 2 s, strength 10 shakes from piling
            // up when the locked state is reported repeatedly.
            _restoreThirst.transform.DOKill(true);
            _restoreThirst.transform.DOShakePosition(2f, 10f, 10);
        }
        public void HungerRestoringLocked()
        {
            _restoreHunger.transform.DOKill(true);
            _restoreHunger.transform.DOShakePosition(2f, 10f, 10);
        }
    }
}
