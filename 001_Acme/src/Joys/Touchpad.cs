/*
 * Touch area for looking around. While pressed, each LateUpdate reports how far the tracked touch
 * moved since the previous frame, scaled by 0.1 and by _sens; when not pressed it reports zero. It
 * tracks only the touch that started the press and keeps a reference to that touch, so the touch
 * position can be read every frame.
 */
using System;
using Acme.Interfaces;
using UnityEngine;

namespace Acme.Joys
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Collider2D))]
    public class Touchpad : MonoBehaviour, IJoypad
    {
        private Plane _plane;
        private int _touchId;
        private bool _pressed;
        /// <summary>
        /// Multiplier applied to every reported value. OnActivityPresed sets it only for the length
        /// of a press.
        /// </summary>
        private float _sens = 1f;
        Vector2 _current = Vector2.zero;
        Vector2 _previous = Vector2.zero;
        Vector2 _input = Vector2.zero;
        UICamera.MouseOrTouch _touch;
        private Action<float> _axisX;
        private Action<float> _axisY;

        public void Listen(Action<float> X, Action<float> Y)
        {
            _axisX = X;
            _axisY = Y;
        }

        public void Unlisten()
        {
            _axisX = null;
            _axisY = null;
        }

        public Action OnTouch;

        /// <summary>
        /// Lets another control start or end a press here with its own sensitivity. Releasing
        /// restores _sens to 1.
        /// </summary>
        public void OnActivityPresed(bool presed, float sens)
        {
            _sens = presed ? sens : 1f;
            OnPress(presed);
        }

        public void OnPress(bool pressed)
        {
            // Presses reported with touch ID -2 or -3 are ignored. A time scale between 0 and 0.01
            // drops the press, while a time scale of exactly zero does not.
            if (UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3)
            {
                return;
            }

            {
                float currentTimeScale = Time.timeScale;
                if (currentTimeScale < 0.01f && currentTimeScale != 0f)
                {
                    return;
                }
            }

            if (enabled && NGUITools.GetActive(gameObject))
            {
                if (pressed)
                {
                    if (OnTouch != null)
                    {
                        OnTouch();
                    }
                    // _previous starts equal to _current, so the first frame of a press reports no
                    // movement.
                    if (!_pressed)
                    {
                        _touchId = UICamera.currentTouchID;
                        _pressed = true;
                        _touch = UICamera.currentTouch;
                        _current = UICamera.currentTouch.pos;
                        _previous = _current;
                        _plane = new Plane(UICamera.currentCamera.transform.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                }
                else if (_pressed && _touchId == UICamera.currentTouchID)
                {
                    _pressed = false;
                    _current = Vector2.zero;
                    _previous = Vector2.zero;
                }
            }
        }

        private void OnDisable()
        {
            // A disabled pad ignores the release, so a finger still holding it lets go here.
            StopLook();
        }

        private void OnDrag(Vector2 delta)
        {
            if (_pressed && _touchId == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject))
            {
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist;
                if (_plane.Raycast(ray, out dist))
                {
                    _current = UICamera.currentTouch.pos;
                }
            }
        }

        private void LateUpdate()
        {
            if (_pressed)
            {
                // The position comes from the touch object stored at press time, so movement is
                // read every frame even when no drag event arrives.
                _current = _touch.pos;
                const float factor = 0.1f;
                // Moving 30 pixels right and 10 down between frames gives (3, -1) before _sens is
                // applied. With _sens at 2, the listeners get 6 and -2.
                Notify((_current.x - _previous.x) * factor,
                       (_current.y - _previous.y) * factor);
                _previous = _current;
            }
            else
            {
                Notify(0,0);
            }
        }

        //notify controller from current action
        private void Notify(float x, float y)
        {
            if (_axisX != null)
            {
                _axisX(x*_sens);
            }
            if (_axisY != null)
            {
                _axisY(y*_sens);
            }
        }

        public void StopLook()
        {
            // Only clears the pressed flag. _current and _previous are reset on the next press,
            // and LateUpdate reports zero from the next frame.
            _pressed = false;
        }
    }
}
