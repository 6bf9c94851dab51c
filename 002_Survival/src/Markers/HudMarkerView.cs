/*
 * Draws HUD markers for world positions, using the same placement math as the floating buttons but
 * driven by Unity's LateUpdate. OnCreate and OnRemove keep _markers and _objects in step by Uid.
 * Every second frame, each marker is shown or hidden by distance. A shown marker is projected to
 * UI space, mirrored if behind the camera and clamped into a screen-edge box computed once in
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Acme.Gui.Abstractions;
using Survival.Views.Panels;
using Markers.Models;
using Survival.Views;
using Survival.Widgets;

namespace Markers {
    public class HudMarkerView : AbstractPanel {
        [SerializeField]
        private MarkerPanel _marker;

        [Inject]
        private Movement _movement;

        [Inject]
        private UiPointer _uiPointer;

        private Transform _player;

        private List<Marker> _markers = new List<Marker>();
        private Dictionary<string, MarkerPanel> _objects = new Dictionary<string, MarkerPanel>();

        private Vector3 _lookDirection, _uiDirection, _position, _positionMax, _positionMin;

        private float _vectorLenght, _circleRad, _dot;

        private bool _update;

        /// <summary>
        /// Bounds use Screen.height and the camera aspect at Start. For example, a 100-pixel marker
        /// at height 1000 and aspect 1.78 gives a box of UiPosition ± (1.68, 0.9).
        /// </summary>
        private void Start() {
            var mainCamera = Camera.main;
            _player = mainCamera.transform;

            var size = _marker.Size / Screen.height;
            var xAxis = mainCamera.aspect - size;
            var yAxis = 1 - size;
        
            _positionMax.Set(_uiPointer.UiPosition.x + xAxis, _uiPointer.UiPosition.y + yAxis, 0f);
            _positionMin.Set(_uiPointer.UiPosition.x - xAxis, _uiPointer.UiPosition.y - yAxis, 0f);
            _circleRad = (_positionMax - _uiPointer.UiPosition).sqrMagnitude;
        }

        public void OnCreate(Marker marker) {
            var button = Instantiate(_marker, transform, false);
            button.SetIcon(marker.Icon);
            
            // Markers without OnClick get no listener; the prefab must carry a SimpleButton for
            // markers that have one.
            if (marker.OnClick != null) {
                button.GetComponent<SimpleButton>().Listen(marker.OnClick);
            }
            
            _objects.Add(marker.Uid, button);
            _markers.Add(marker);
        }

        public void OnRemove(Marker marker) {
            // Removal matches the marker by reference, while the button is found by Uid.
            _markers.Remove(marker);
            _objects[marker.Uid].Destroy();
            _objects.Remove(marker.Uid);
        }

        public void LateUpdate() {
            // Toggling the flag skips every other frame, which halves the placement work.
            _update = !_update;

            if (!_update) {
                return;
            }

            foreach (var marker in _markers) {
                var distance = Vector3.Distance(_player.position, marker.Position);
                
                // With Less false, a marker is shown only at DrawDistance or farther; with Less
                // true, only at DrawDistance or nearer.
                if (!marker.Less) {
                    if (distance < marker.DrawDistance) {
                        DisableMarker(marker.Uid);
                    }
                    else {
                        DrawMarker(marker);
                    }
                }
                else {
                    if (distance > marker.DrawDistance) {
                        DisableMarker(marker.Uid);
                    }
                    else {
                        DrawMarker(marker);
                    }
                }
            }
        }

        private void DisableMarker(string uid) {
            var obj = _objects[uid];
            if (obj.gameObject.activeSelf) {
                obj.Deactivate();
            }
        }

        private void DrawMarker(Marker marker) {
            var panel = _objects[marker.Uid];
            if (!panel.gameObject.activeSelf) {
                panel.Activate();
            }

            _position = _uiPointer.WorldToScreenPoint(marker.Position);
            
            _lookDirection = marker.Position - _player.transform.position;
            _dot = Vector3.Dot(_player.forward, _lookDirection.normalized);
            
            // Behind the camera, the offset from UiPosition is reversed. If its squared length is
            // within _circleRad, it is scaled by _circleRad over that squared length, for example
            // 3.63 / 0.25 = 14.5, so the clamp lands it on the box edge.
            if (_dot < 0) {
                _uiDirection = _position - _uiPointer.UiPosition;
                _uiDirection.z = 0;
                
                _vectorLenght = _uiDirection.sqrMagnitude > _circleRad ?
                    1 : _circleRad / _uiDirection.sqrMagnitude;
                
                _position = _uiPointer.UiPosition - _uiDirection * _vectorLenght;
            }
            
            _position = UiPointer.ClampVector(_position, _positionMin, _positionMax);
            _objects[marker.Uid].SetPosition(_position);
        }
    }
}
