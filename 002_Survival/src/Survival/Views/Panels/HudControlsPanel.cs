/*
 * Drives the in-game HUD controls: the move stick, the look touchpad, the action, pause, backpack
 * and dublon buttons, a power bar, a points display and the dublon timer, with callers pushing
 * values into these widgets through the Set methods. Awake must run before the tutorial,
 * screen-state and power methods, because it caches the Stick and Touchpad components they use.
 * The tutorial path wires the first touch on each joystick, and a press on each of three buttons,
 * into the injected TutorialStepDone signal. Any open screen other than none stops the stick.
 */
using System;
using Acme.Gui.Abstractions;
using Acme.Joys;
using DG.Tweening;
using Survival.Signals;
using Survival.Views.PrimitiveView.Models;
using Survival.Widgets;
using Survival.Windows;
using Tutorial;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
    public class HudControlsPanel : AbstractPanel
    {
        [SerializeField]
        private GameObject _joystickLook;
        [SerializeField]
        private GameObject _joystickMove;
        [SerializeField]
        private SimpleButton _pauseButton;
        [SerializeField]
        private SimpleButton _backpackButton;
        [SerializeField]
        private SimpleButton _craftingButton;
        [SerializeField]
        private IconButton _actionButton;
        [SerializeField]
        private ProgressBarHideable _power;
        [SerializeField]
        private InfoShortcut _points;
        [SerializeField]
        private TutorialView _tutorialView;

        [Header("Tutorial")]
        [Inject]
        private TutorialStepDone _stepDone;
        [SerializeField]
        private SimpleButton _buttonCraft;
        [SerializeField]
        private SimpleButton _buttonInventory;
        [SerializeField]
        private SimpleButton _buttonBelt;

        [Header("----- Dublon -----")]
        [SerializeField]
        private UILabel _dublonTime;
        [SerializeField]
        private SimpleButton _buttonDubli;
        [SerializeField]
        private Animator _animDublonDescr;
        [SerializeField]
        private Views.PrimitiveView.ItemAddedView _itemAdd;

        private Stick _stick;
        public Touchpad LookTouchpad { get; private set; }

        private Action _onBackpack;

        /// <summary>
        /// Last state passed to OnScreenStateChange.
        /// </summary>
        private ScreenState _opened;

        // Tutorial //
        private bool _listenStep;

        private void Awake()
        {
            _stick = _joystickMove.GetComponent<Stick>();
            LookTouchpad = _joystickLook.GetComponent<Touchpad>();
        }

        /// <summary>
        /// Each handler here runs once. A joystick handler clears its OnTouch slot, and a button
        /// handler calls Unlisten on its button after firing its step name. Repeated touches or
        /// presses therefore never fire the same tutorial step twice.
        /// </summary>
        private void ListenTutorial()
        {
            _stick.OnTouch = OnTouchMove;
            LookTouchpad.OnTouch = OnTouchLook;
            _tutorialView.Listen();
            _tutorialView.StartTutorial();

            Action craft = () => _stepDone.Fire("Craft");
            _buttonCraft.Listen(() => { craft(); _buttonCraft.Unlisten(); });

            Action inventory = () => _stepDone.Fire("Inventory");
            _buttonInventory.Listen(() => { inventory(); _buttonInventory.Unlisten(); });

            Action belt = () => _stepDone.Fire("Belt");
            _buttonBelt.Listen(() => { belt(); _buttonBelt.Unlisten(); });
        }

        /// <summary>
        /// On the first look touch this subscribes OnLookDone to the step signal. The _listenStep
        /// flag stops a second subscription, and OnLookDone resets it when it unsubscribes.
        /// </summary>
        private void OnTouchLook()
        {
            LookTouchpad.OnTouch = null;
            if(!_listenStep)
            {
                _stepDone.Listen(OnLookDone);
                _listenStep = true;
            }
        }

        /// <summary>
        /// Only the "Look" step name has an effect. Other step names leave the subscription in
        /// place until "Look" arrives.
        /// </summary>
        private void OnLookDone(string step)
        {
            if (step == "Look")
            {
                LookTouchpad.StopLook();
                if (_listenStep)
                {
                    _stepDone.Unlisten(OnLookDone);
                    _listenStep = false;
                }
            }
        }

        private void OnTouchMove()
        {
            _stick.OnTouch = null;

            // The Move step is fired 2 seconds after the first touch, not on the touch itself, and
            // the stick is stopped just before it fires.
            DOVirtual.DelayedCall(2f, () =>
            {
                _stick.StopMove();
                _stepDone.Fire("Move");             
            });
        }

        public override void Unlisten()
        {
            // The joysticks are unlistened through the IJoypad component on their GameObjects, not
            // through the cached Stick and Touchpad fields.
            _joystickLook.GetComponent<Acme.Interfaces.IJoypad>().Unlisten();
            _joystickMove.GetComponent<Acme.Interfaces.IJoypad>().Unlisten();
            _actionButton.Unlisten();
            _pauseButton.Unlisten();
            _backpackButton.Unlisten();
            _buttonDubli.Unlisten();
        }

        public void SetDublonButton(bool active)
        {
            _buttonDubli.gameObject.SetActive(active);
        }

        public void SetPower(float amount)
        {
            // Input is clamped to 0–1, so 1.3 shows a full bar and -0.2 an empty one.
            _power.Set(Mathf.Clamp(amount, 0, 1));
        }

        public void SetAction(string icon)
        {
            _actionButton.Set(icon);
        }

        /// <summary>
        /// A visible belt (false) wires the backpack button to _onBackpack. A hidden belt detaches
        /// it, so the button responds only while the belt shows.
        /// </summary>
        public void OnHideBelt(bool isBeltHide)
        {
            if (!isBeltHide)
            {
                _backpackButton.Listen(_onBackpack);
            }
            else
            {
                _backpackButton.Unlisten();
            }
        }

        public void OnScreenStateChange(ScreenState state)
        {
             _opened = state;
            if(_opened != ScreenState.none)
            {
                _stick.StopMove();
            }
        }

        public void SetPoints(int points)
        {
            // While the panel is inactive in the hierarchy, point values are dropped, not stored
            // for later.
            if (gameObject.activeInHierarchy)
                _points.Set(points);
        }

        public void DublonClose()
        {
            // DOKill(true) completes any running tween first, so repeated calls restart the 0.2 s
            // shake instead of stacking shakes.
            _buttonDubli.transform.DOKill(true);
            _buttonDubli.transform.DOShakePosition(0.2f, 1f, 10);
        }

        public void SetDublonTime(string time)
        {
            _dublonTime.text = time;
        }

        public void ShowItemGet(ItemAdd item)
        {
            _itemAdd.ShowItemGet(item);
        }

        public void ShowDublonDescription()
        {
            _animDublonDescr.SetTrigger("Show");
        }
    }
}
