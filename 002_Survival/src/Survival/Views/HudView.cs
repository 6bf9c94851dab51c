/*
 * Drives the in-game HUD. It passes storage and status data to the belt display and health bar,
 * and turns damage amounts into screen effects. It also sets the action button sprite and the
 * power bar, and slides the belt out of view while swimming. Unlisten releases the two joysticks,
 * found through their IJoypad components, along with the pause, backpack and action buttons.
 */
using Acme.Gui.Abstractions;
using Acme.Helpers;
using Acme.Interfaces;
using Construct;
using DG.Tweening;
using Survival.Components;
using Survival.Views.Panels;
using Survival.Widgets;
using UnityEngine;

namespace Survival.Views {

    public class HudView : AbstractWindowPrefab {

        [SerializeField] private ContainerDisplay _belt;

        [SerializeField] private GameObject _joystickLook;
        [SerializeField] private GameObject _joystickMove;

        [SerializeField] private SimpleButton _pauseButton;
        [SerializeField] private SimpleButton _backpackButton;
        [SerializeField] private SimpleButton _questButton;
        [SerializeField] private IconButton _actionButton;

        [SerializeField] private HudHealthBar _status;
        
        [SerializeField] private AlphaDecaying _damageScreen;
        [SerializeField] private ZoneDamage _zoneDamage;
        
        private System.Action _onBackpack;
        
        [SerializeField] private ProgressBarHideable _power;
        
        public override void Unlisten() {
            _joystickLook.GetComponent<IJoypad>().Unlisten();
            _joystickMove.GetComponent<IJoypad>().Unlisten();
            _pauseButton.Unlisten();
            _backpackButton.Unlisten();
            _actionButton.Unlisten();
        }

        #region Belt
        
        public void Initialize(Containers.IStorage storage) {
            _belt.Initialize(storage);
        }

        public void Refresh() {
            _belt.Refresh();
        }

        #endregion
        
        public void SetAction(string sprite) {
            _actionButton.Set(sprite);
        }

        public void Refresh(Models.PlayerStatus status) {
            _status.Refresh(status);
        }

        public void OnDamage(int amount) {
            // Damage is scaled by a tenth before it reaches the effect, so 25 damage gives 2.5.
            _damageScreen.Act(amount / 10f);
        }

        public void OnDamageZone(int amount, Vector3 damage) {
            _zoneDamage.Act(amount / 10f, damage);
        }

        public void SetPower(float amount) {
            // The Unity object check skips the call when no power bar is assigned or it was
            // destroyed. The value is clamped, so 1.4 becomes 1 and -0.2 becomes 0.
            if (_power) {
                _power.Set(Mathf.Clamp(amount, 0f, 1f));
            }
        }
        
        public void OnHideBeltBar(bool isSwim) {
            // Killing the belt's tweens first stops a slide in progress, so a quick swim toggle
            // never leaves two moves fighting.
            _belt.transform.DOKill();
            if (isSwim) {
                // While swimming, the backpack button is unwired and the belt drops to y -450.
                // Leaving the water rewires the button with _onBackpack and returns the belt to y
                // -270.
                _backpackButton.Unlisten();
                _belt.transform.DOLocalMoveY(-450f, 0.5f).SetEase(Ease.InBack);
            }
            else {
                _backpackButton.Listen(_onBackpack);
                _belt.transform.DOLocalMoveY(-270f, 0.3f).SetEase(Ease.OutBack);
            }
        }
    }
}
