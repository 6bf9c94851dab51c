/*
 * Places an arrow on the side of this rect that faces a target, once at Start. The target's local
 * direction is compared with the rect's diagonal using dot products with up and right. A direction
 * closer to horizontal puts the arrow just past the left or right edge at the target's y. A
 * direction closer to vertical puts it above or below at the target's x, and the arrow is rotated
 * to match.
 */
using UnityEngine;

namespace InteractableDescription.Test {
    public class DescriptionTest : MonoBehaviour {
        [SerializeField]
        private RectTransform _target;

        [SerializeField]
        private RectTransform _arrow;

        [SerializeField]
        private float _offset;

        private float _height, _width, _dotRL, _dotUD;

        private Vector3 _currentSide, _currentPosition;
        private RectTransform _rectTransform;

        private void Start() {
            Init(_target);
        }

        private void Init(RectTransform target) {
            if (target == null) {
                return;
            }

            _rectTransform = (RectTransform) transform;

            var width = _rectTransform.rect.size.x / 2;
            var height = _rectTransform.rect.size.y / 2;

            var down = new Vector2(-width, -height);
            var right = new Vector2(width, height);

            // For a 200×100 rect the diagonal normalizes to (0.894, 0.447), so _dotRL is 0.447 and
            // _dotUD is 0.894.
            _dotRL = Vector3.Dot(right.normalized, Vector3.up);
            _dotUD = Vector3.Dot(right.normalized, Vector3.right);

            var direction = transform.InverseTransformPoint(_target.position);
            var dotRL = Vector3.Dot(direction.normalized, Vector3.up);
            var dotUD = Vector3.Dot(direction.normalized, Vector3.right);

            // Example: a target at local (300, 30) normalizes to about (0.995, 0.1). 0.1 is within
            // ±0.447 and 0.995 exceeds 0.894, so the arrow goes to x = 100 + _offset, y = 30,
            // rotated -180.
            if (dotRL < _dotRL && dotRL > -_dotRL) {
                if (dotUD > _dotUD || dotUD < -_dotUD) {
                    var x = 0f;

                    if (direction.x > 0) {
                        x = _rectTransform.rect.size.x / 2 + _offset;
                        _arrow.localEulerAngles = new Vector3(0, 0, -180);
                    } else {
                        x = -_rectTransform.rect.size.x / 2 - _offset;
                        _arrow.localEulerAngles = new Vector3(0, 0, 0);
                    }

                    _currentPosition = new Vector3(x, direction.y, 0f);
                }
            }

            if (dotRL > _dotRL || dotRL < -_dotRL) {
                if (dotUD < _dotUD && dotUD > -_dotUD) {
                    var y = 0f;

                    if (direction.y > 0) {
                        y = _rectTransform.rect.size.y / 2 + _offset;
                        _arrow.localEulerAngles = new Vector3(0, 0, -90);
                    } else {
                        y = -_rectTransform.rect.size.y / 2 - _offset;
                        _arrow.localEulerAngles = new Vector3(0, 0, 90);
                    }

                    _currentPosition = new Vector3(direction.x, y, 0f);
                }
            }

            // A direction exactly on a diagonal matches neither branch, which leaves
            // _currentPosition at its previous value.
            _arrow.localPosition = _currentPosition;
        }   
    }
}
