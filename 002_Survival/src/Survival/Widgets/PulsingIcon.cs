using DG.Tweening;
using UnityEngine;

namespace Survival.Widgets
{
    /// <summary>
    /// Scale pulse on this transform: Pulse grows and shrinks back, UnPulse shrinks and grows back,
    /// each taking the given seconds. Calls while a pulse runs are ignored, so callers may call
    /// every frame.
    /// </summary>
    public class PulsingIcon : MonoBehaviour
    {
        [SerializeField]
        private float _strength = 0.2f;

        private Vector3 _scale = Vector3.one;
        private bool _running;

        private void Awake()
        {
            _scale = transform.localScale;
        }

        public void Pulse(float duration)
        {
            Play(1f + _strength, duration);
        }

        public void UnPulse(float duration)
        {
            Play(1f - _strength, duration);
        }

        public void Reset()
        {
            Kill();
            transform.localScale = _scale;
        }

        public void Kill()
        {
            DOTween.Kill(this);
            _running = false;
        }

        private void Play(float factor, float duration)
        {
            if (_running)
            {
                return;
            }

            _running = true;
            transform.DOScale(_scale * factor, duration / 2).SetTarget(this).OnComplete(() =>
                transform.DOScale(_scale, duration / 2).SetTarget(this).OnComplete(() => _running = false));
        }
    }
}
