/*
 * Virtual analog stick whose knob is this transform. A finger drag moves the knob inside a circle
 * of _radius. Every LateUpdate reports the knob's position to the axis callbacks as values within
 * the unit circle. On release the knob is tweened back to the centre and zero is reported every
 * frame. Drags are projected onto a camera-facing plane through the pressed point, and only the
 * touch that started the press moves the knob.
 */
using System;
using Acme.Interfaces;
using DG.Tweening;
using UnityEngine;

namespace Acme.Joys
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Collider2D))]
    public class Stick : MonoBehaviour, IJoypad
    {
        [SerializeField] private float _duration = 0.75f;

        [SerializeField] private Ease _ease = Ease.OutElastic;

        /// <summary>
        /// Drag offsets are scaled by this in local space, which drops their local z part, so the
        /// knob moves only in its own plane.
        /// </summary>
        private readonly Vector3 _dragMovement = new Vector3(1f, 1f, 0f);

        [SerializeField] private float _radius = 80f;

        /// <summary>
        /// Replaced in Start by _radius squared, for example 80 becomes 6400, so Move can compare
        /// it with squared lengths.
        /// </summary>
        private float _sqrRadius = 80f;

        private Transform _target;
        private Plane _plane;
        private Vector3 _previous = Vector3.zero;

        private Bounds _bounds;
        private int _touchId;

        /// <summary>
        /// _animated means the return-to-centre tween has been started or is not wanted, so
        /// LateUpdate does not start it again every frame. A new press kills that tween.
        /// </summary>
        private bool _animated;
        private bool _pressed;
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

        #region Unity event

        private void Start()
        {
            _target = transform;
            _sqrRadius = _radius * _radius;
        }

        private void OnDisable()
        {
            // A disabled stick ignores the release, so a finger still holding it lets go here:
            // zero is sent and the knob is put back in the centre.
            if (_pressed) StopMove();
            // Marking it animated keeps LateUpdate from starting a return tween when the stick is
            // enabled again, since StopMove already centred it.
            _animated = true;
        }

        private void OnPress(bool pressed)
        {
            // Presses reported with touch ID -2 or -3 are ignored.
            if (UICamera.currentTouchID == -2 || UICamera.currentTouchID == -3)
            {
                return;
            }
            {
                float currentTimeScale = Time.timeScale;
                // A time scale above zero but below 0.01, such as 0.005, drops the press. A time
                // scale of exactly zero still lets it through.
                if (currentTimeScale < 0.01f && currentTimeScale != 0f)
                {
                    return;
                }
            }

            if (enabled && NGUITools.GetActive(gameObject) && _target != null)
            {
                if (pressed)
                {
                    if (OnTouch != null)
                    {
                        OnTouch();
                    }
                    // Only the first touch is tracked. Another finger pressing while the stick is
                    // held fires OnTouch but does not take over the stick.
                    if (!_pressed)
                    {
                        _touchId = UICamera.currentTouchID;
                        _pressed = true;
                        _previous = _target.position;
                        if (_animated) _target.DOKill();
                        _animated = false;
                        CancelMovement();
                        // The plane faces the camera and passes through the world point of the
                        // press, so later drag rays can be intersected with it.
                        _plane = new Plane(UICamera.currentCamera.transform.rotation * Vector3.back, UICamera.lastWorldPosition);
                    }
                }
                else if (_pressed && _touchId == UICamera.currentTouchID)
                {
                    _pressed = false;
                }
            }
        }

        private void OnDrag(Vector2 delta)
        {
            if (_pressed && _touchId == UICamera.currentTouchID && enabled && NGUITools.GetActive(gameObject) && _target != null)
            {
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
                float dist;
                if (_plane.Raycast(ray, out dist))
                {
                    Vector3 currentPos = ray.GetPoint(dist);
                    // The offset is measured between successive hit points, not from the press
                    // point, so the knob follows the finger by relative moves.
                    Vector3 offset = currentPos - _previous;
                    _previous = currentPos;
                    if (offset.x != 0f || offset.y != 0f)
                    {
                        offset = _target.InverseTransformDirection(offset);
                        offset.Scale(_dragMovement);
                        offset = _target.TransformDirection(offset);
                    }
                    Move(offset);  
                }
            }
        }

        private void LateUpdate()
        {
            if (!_pressed)
            {
                if (!_animated && _duration > 0)
                {
                    // Started only once per release, because _animated is set right after. A
                    // _duration of zero leaves the knob where it was.
                    _target.DOLocalMove(Vector3.zero, _duration).SetEase(_ease);
                }

                _animated = true;
                Notify(0, 0);
            }
            else
            {
                // With _radius 80, local (40, 0) reports (0.5, 0). Local (80, 80) gives (1, 1),
                // whose squared length of 2 exceeds 1, so it is normalized to about (0.71, 0.71).
                var current = _target.localPosition / _radius;
                if (current.sqrMagnitude > 1f) current.Normalize();
                Notify(current.x, current.y);
            }
        }

        #endregion

        private void Notify(float x, float y)
        {
          
            if (_axisX != null)
            {
                _axisX(x);
            }
            if (_axisY != null)
            {
                _axisY(y);
            }
        }

        private void Move(Vector3 worldDelta)
        {
            _target.position += worldDelta;

            Vector3 pos = _target.localPosition;
            // Clamping in local space keeps the knob on the circle's edge; for example (120, 0)
            // with radius 80 becomes (80, 0).
            if (pos.sqrMagnitude > _sqrRadius)
            {
                _target.localPosition = pos.normalized * _radius;
            }
        }

        public void CancelMovement()
        {
            if (_target != null)
            {
                Vector3 pos = _target.localPosition;
                // Rounds the knob's local position to whole units, leaving it about where the
                // press found it after the tween is killed.
                pos.x = Mathf.RoundToInt(pos.x);
                pos.y = Mathf.RoundToInt(pos.y);
                pos.z = Mathf.RoundToInt(pos.z);
                _target.localPosition = pos;
            }
        }

        public void StopMove()
        {
            // Reports zero before resetting so listeners stop at once, then kills any tween and
            // snaps the knob to the centre.
            Notify(0, 0);
            _pressed = false;
            _animated = false;
            _previous = Vector3.zero;
            _target.DOKill();
            _target.localPosition = Vector3.zero;
        }
    }
}
