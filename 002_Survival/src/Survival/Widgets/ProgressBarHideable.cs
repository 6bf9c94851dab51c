/*
 * Drives a fill bar whose container starts invisible, fades out when the value reaches zero and
 * fades in when it leaves zero. For example, 0 to 0.5 fades in over 0.35 s, 0.5 to 0.7 only
 * refills, and 0.7 to 0 fades out over 0.2 s.
 */
using UnityEngine;
using Acme.Helpers;
using DG.Tweening;
using System;

namespace Survival.Widgets
{
    public class ProgressBarHideable : MonoBehaviour
    {
        [SerializeField]
        private UIWidget _container;
        [SerializeField]
        private UISprite _bar;

        private float _value;

        private void Start()
        {
            _container.alpha = 0f;
        }

        public void Set(float value)
        {
            // Changes of 0.001 or less are ignored, so repeated calls with the same value start no
            // tweens.
            if (Math.Abs(value - _value) > 0.001f)
            {
                if (Math.Abs(value) < 0.001f)
                {
                    // DOKill stops tweens already running on the container before the fade-out
                    // starts.
                    _container.DOKill();
                    _container.DoAlpha(0f, 0.2f);
                }
                else if (Math.Abs(_value) < 0.001f)
                {
                    _container.DoAlpha(1f,0.35f);
                }

                _value = value;
                _bar.fillAmount = value;                
            }
        }
    }
}
