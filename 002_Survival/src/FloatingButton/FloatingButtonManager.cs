/*
 * Keeps world-anchored HUD buttons on screen. Add and remove signals create or destroy a button
 * per parameter object, keyed by Uid in _objects and listed in _markers. Each LateStep hides
 * buttons beyond their draw distance and projects the rest to UI space, mirroring targets behind
 * the camera and clamping them into a screen-edge box. Listen computes that box, so it must run
 * before LateStep.
 */
using System.Collections.Generic;
using UnityEngine;
using Acme.Gui.Interfaces;
using Zenject;
using Spreadsheets.Stepables;
using Survival;

namespace FloatingButton {
    public class FloatingButtonManager : IHud, ILateStepable, IPanel {
        private readonly FloatingButtonView _view;

        private readonly Signals.AddButton _addButton;
        private readonly Signals.RemoveButton _removeButton;

        private readonly Survival.Views.Movement _movement;
        private readonly Survival.Views.Panels.UiPointer _uiPointer;
        
        /// <summary>
        /// Every marker in this list needs a button under its Uid in _objects, or LateStep throws.
        /// </summary>
        private List<FloatingButtonParameters> _markers = new List<FloatingButtonParameters>();
        private Dictionary<string, FloatingButton> _objects = new Dictionary<string, FloatingButton>();

        private Vector3 _lookDirection, _uiDirection, _position, _positionMax, _positionMin;
        private float _vectorLenght, _circleRad, _dot;

        public FloatingButtonManager(FloatingButtonView view, Signals.AddButton addButton, Signals.RemoveButton removeButton, Survival.Views.Movement movement, Survival.Views.Panels.UiPointer uiPointer) {
            _view = view;
            _addButton = addButton;
            _removeButton = removeButton;
            _movement = movement;
            _uiPointer = uiPointer;
        }

        public string Uid { get => "FloatingButtons"; }

        public void Attach(Transform parent) {
            _view.Attach(parent);
        }

        public void Detach() {
        }

        public void Listen() {
            _addButton.Listen(OnCreate);
            _removeButton.Listen(OnRemove);
            // Bounds use Screen.height and the camera aspect at this moment; a later resolution
            // change is not reflected until Listen runs again.
            SetParameters();
        }

        public void Unlisten() {
            _addButton.Unlisten(OnCreate);
            _removeButton.Unlisten(OnRemove);
        }

        public bool IsPaused => !_view.gameObject.activeInHierarchy;

        public void LateStep() {
            foreach (var marker in _markers) {
                var distance = Vector3.Distance(_view.Player.position, marker.Position);
                
                if (distance > marker.DrawDistance) {
                    var obj = _objects[marker.Uid];
                    if (obj.gameObject.activeSelf) {
                        obj.Deactivate();
                    }

                    continue;
                }

                var button = _objects[marker.Uid];
                if (!button.gameObject.activeSelf) {
                    button.Activate();
                }

                _position = _uiPointer.WorldToScreenPoint(marker.Position);
            
                _lookDirection = marker.Position - _view.Player.transform.position;
                _dot = Vector3.Dot(_view.Player.forward, _lookDirection.normalized);
            
                // A negative dot means the target is behind the camera, where its projection is
                // mirrored. The offset from UiPosition is reversed and, if inside the bound
                // circle, stretched so the clamp sends it to the box edge.
                if (_dot < 0) {
                    _uiDirection = _position - _uiPointer.UiPosition;
                    _uiDirection.z = 0;
                
                    // These are squared lengths: with _circleRad 3.63 and an offset of squared
                    // length 0.25, the factor is 14.5.
                    _vectorLenght = _uiDirection.sqrMagnitude > _circleRad ?
                        1 : _circleRad / _uiDirection.sqrMagnitude;
                
                    _position = _uiPointer.UiPosition - _uiDirection * _vectorLenght;
                }
            
                _position = Survival.Views.Panels.UiPointer.ClampVector(_position, _positionMin, _positionMax);
                _objects[marker.Uid].SetPosition(_position);
            }
        }

        private void SetParameters() {
            // Example: ButtonSize 100 at Screen.height 1000 gives size 0.1. With aspect 1.78,
            // xAxis is 1.68 and yAxis 0.9, so the box is UiPosition ± (1.68, 0.9) and _circleRad
            // is about 3.63.
            var size = _view.ButtonSize / Screen.height;
            var xAxis = _view.MainCamera.aspect - size;
            var yAxis = 1 - size;
        
            _positionMax.Set(_uiPointer.UiPosition.x + xAxis, _uiPointer.UiPosition.y + yAxis, 0f);
            _positionMin.Set(_uiPointer.UiPosition.x - xAxis, _uiPointer.UiPosition.y - yAxis, 0f);
            _circleRad = (_positionMax - _uiPointer.UiPosition).sqrMagnitude;
        }

        public void OnCreate(FloatingButtonParameters marker, System.Action onClick) {
            var button = _view.CreateButton();
            button.SetIcon(marker.Sprite);
            // Add throws for a Uid that is already registered.
            _objects.Add(marker.Uid, button);
            _markers.Add(marker);

            button.Listen(onClick);
        }

        public void OnRemove(FloatingButtonParameters marker) {
            // List removal matches by reference, so pass the same instance that was given to
            // OnCreate.
            _markers.Remove(marker);
            _objects[marker.Uid].Unlisten();
            _objects[marker.Uid].Destroy();
            _objects.Remove(marker.Uid);

        }
    }
}
