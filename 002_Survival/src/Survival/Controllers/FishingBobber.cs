/*
 * Screen-space bite prompt for fishing. A ring (Touch) shrinks toward a button, and a press
 * succeeds only while the ring's scale magnitude is at or below the end scale, where the ring
 * matches the button's size. Activate computes that end scale and places the prompt over the
 * bobber. StartAnimate loops random shrink cycles drawn from the animation curve, while
 * FirstFishingAnimate runs one slow shrink and then starts the tutorial pulse. LateUpdate keeps
 * the prompt on the bobber, recolours the button while the press window is open, and drives the
 * pulse. Listen must run before any click, and Deactivate resets everything.
 */
using Acme.Gui.Abstractions;
using DG.Tweening;
using Survival.Drawers;
using Survival.Views;
using Survival.Views.Panels;
using Survival.Widgets;
using System;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class FishingBobber : AbstractPanel
    {
        [Inject] private Movement _movement;
        [Inject] private UiPointer _uiPointer;
        [Inject] private FishingDrawer _fishingDrawer;

        [SerializeField] private GameObject _tutorialMessage;
        [SerializeField] private UISprite _buttonSprite;
        [SerializeField] private UISprite _uiSprite;
        [SerializeField] private UISprite _image;
        [SerializeField] private SimpleButton _simpleButton;
        [SerializeField] private Color _defaultColor;
        [SerializeField] private Color _actionColor;
        [SerializeField] private AnimationCurve _curve;
        [SerializeField] private PulsingIcon _pulsing;

        /// <summary>
        /// Incremented on every cycle to reseed Unity's random generator, so successive cycles get
        /// different durations and target scales.
        /// </summary>
        private int _seed;
        private bool _action;

        private Vector3 _defaultScale;
        private Vector3 _endScale;
        private Vector3 _scale;

        private float _angle;
        private Vector3 _playerForward;
        private Vector3 _bobberDirection;

        private float _deltaSize;
        /// <summary>
        /// Used both as the tween duration and as the x position on the curve.
        /// </summary>
        private float _actionTime;
        private float _time;

        private Action<bool> _onClick;
        private bool _isFishing;
        private bool _isPulse;

        private Transform Touch => _uiSprite.transform;


        public void Activate()
        {
            _defaultScale = new Vector3(1, 1, 1);

            // Ratio of the ring's height to the button's height. For example, with a 300 px ring
            // and a 100 px button, _deltaSize is 3 and _endScale is 1/3, which shrinks the ring to
            // exactly 100 px. Activate must run before StartAnimate, because CalculateAction uses
            // this ratio.
            _deltaSize = (float)_uiSprite.height/ (float)_buttonSprite.height;
            _endScale = _defaultScale / _deltaSize;
            SetPosition(_fishingDrawer.transform.position);
            _isFishing = true;
            gameObject.SetActive(true);
            _buttonSprite.gameObject.SetActive(true);
            Touch.gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            DefaultValues();
            gameObject.SetActive(false);
            _image.gameObject.SetActive(false);
            _buttonSprite.gameObject.SetActive(false);
            Touch.gameObject.SetActive(false);
            _tutorialMessage.SetActive(false);
        }

        public void Listen(Action<bool> onClick)
        {
            _onClick = onClick;
            _simpleButton.Listen(OnClick);
        }

        /// <summary>
        /// Success means the ring is at or inside the button size when the press arrives. Either
        /// way the callback runs first and the prompt is then deactivated. The _onClick handler
        /// must already be set by Listen.
        /// </summary>
        public void OnClick()
        {
            if (_endScale.magnitude >= Touch.localScale.magnitude)
            {
                _onClick.Invoke(true);
                Deactivate();
                return;
            }

            _onClick.Invoke(false);
            Deactivate();
        }

        public override void Unlisten()
        {
            _simpleButton.Unlisten();
        }

        public void StartAnimate()
        {
            _uiSprite.DOKill();
            Touch.DOKill();
            // Picks a fresh duration and target scale before the tween starts.
            CalculateAction();
            _action = true;
            _bobberDirection = (_fishingDrawer.transform.position - _movement.transform.position).normalized;

            Touch.DOScale(_scale, _time).OnComplete(() =>
            {
                if (_scale.magnitude >= Touch.localScale.magnitude)
                {
                    // The delayed calls target the ring, so Deactivate and OnDestroy kill them
                    // with its tweens and no cycle restarts after the prompt is hidden.
                    DOVirtual.DelayedCall(4, () => {StartAnimate();}).SetTarget(Touch);
                    return;
                }

                DOVirtual.DelayedCall(0.3f, () => { StartAnimate(); }).SetTarget(Touch);
            });
        }

        public void FirstFishingAnimate()
        {
            _uiSprite.DOKill();
            Touch.DOKill();
            // Starts at twice the end scale and ends exactly at it after 3 s, so the first cycle
            // always ends inside the press window. It then turns on the tutorial pulse, which
            // stays on until DefaultValues clears it.
            Touch.transform.localScale = _endScale*2;
            _action = true;
            _bobberDirection = (_fishingDrawer.transform.position - _movement.transform.position).normalized;

            Touch.DOScale(_endScale, 3f).OnComplete(() =>
            {
                _isPulse = true;
            });
        }

        private void DefaultValues()
        {
            _isPulse = false;
            _pulsing.Reset();
            _isFishing = false;
            _buttonSprite.color = _defaultColor;
            Touch.localScale = _defaultScale;
            Touch.DOKill();
            _action = false;
        }

        private void CalculateAction()
        {
            // Wraps the counter before _seed++ can go past int.MaxValue.
            if (_seed == int.MaxValue)
            {
                _seed = 0;
            }

            // InitState reseeds Unity's global generator, so any other Random call that follows
            // draws from this seed as well.
            UnityEngine.Random.InitState(_seed++);
            // The duration is drawn between the first and last key times of the curve, so the
            // curve's x span also sets the range of cycle lengths.
            _time = UnityEngine.Random.Range(_curve.keys[0].time, _curve.keys[_curve.keys.Length - 1].time);

            // The curve value sets how far the ring shrinks. With _deltaSize 3, a curve value of 1
            // gives 1/3 (the end scale, so the press window is open), and 0.5 gives 2/3, where the
            // ring stops at twice the button size.
            _scale = _defaultScale / (_deltaSize * _curve.Evaluate(_time));
        }

        public void SetPosition(Vector3 worldPoint)
        {
            // The button and the ring share one screen point, so the ring shrinks around the
            // button's centre.
            Vector3 pos = _uiPointer.WorldToScreenPoint(worldPoint);
            _buttonSprite.transform.position = pos;
            Touch.position = pos;
        }

        private void LateUpdate()
        {
            if (_isFishing)
            {
                _playerForward = _movement.transform.forward;
                // Y is zeroed on both vectors so only the horizontal angle counts.
                _bobberDirection.y = 0;
                _playerForward.y = 0;
                _angle = Vector3.Angle(_bobberDirection, _playerForward);

                // The prompt follows the bobber only while the bobber lies within 90 degrees of
                // the player's facing. Otherwise it keeps its last position.
                if (_angle < 90)
                {
                    SetPosition(_fishingDrawer.transform.position);
                }

                if (_endScale.magnitude >= Touch.localScale.magnitude)
                {
                    // The colour check makes the swap and the image toggle happen once per
                    // crossing, not on every frame.
                    if (_buttonSprite.color != _actionColor)
                    {
                        _buttonSprite.color = _actionColor;
                        _image.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (_buttonSprite.color != _defaultColor)
                    {
                        _buttonSprite.color = _defaultColor;
                        _image.gameObject.SetActive(false);
                    }
                }
            }

            if (_isPulse)
            {
                if (!_tutorialMessage.activeInHierarchy)
                {
                    _tutorialMessage.SetActive(true);
                }

                // The tutorial message tracks the ring's position on every frame while pulsing.
                _tutorialMessage.transform.position = new Vector3(Touch.position.x, Touch.position.y, Touch.position.z);
                _pulsing.Pulse(0.5f);
                _pulsing.UnPulse(0.5f);
            }
        }

        private void OnDestroy()
        {
            _pulsing.Kill();
            Touch.DOKill();
        }
    }
}
