/*
 * Adds DOTween extension tweens for NGUI widget colour and alpha, panel alpha and anchor pixel
 * offset. Each tween reads and writes its property through getter and setter lambdas. Each is
 * given the component as its target, so DOKill on that component stops it.
 */
using DG.Tweening;
using UnityEngine;

namespace Acme.Helpers
{
    public static class DoTweenNgui
    {
        public static Tweener DoColor(this UIWidget target, Color endValue, float duration)
        {

            return DOTween.To(() => target.color, x => target.color = x, endValue, duration)
                             .SetTarget(target);
        }

        public static Tweener DoAlpha(this UIWidget target, float endValue, float duration)
        {
            // The end colour is the widget's colour at this moment with only alpha replaced. If
            // the RGB changes later, the tween moves the RGB back to these values.
            Color c = target.color;
            c.a = endValue;
            return DOTween.To(() => target.color, x => target.color = x, c, duration)
                             .SetTarget(target);
        }

        public static Tweener DoAlpha(this UIPanel target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration)
                             .SetTarget(target);
        }


        public static Tweener DoOffset(this UIAnchor target, Vector2 offset, float duration)
        {
            return DOTween.To(() => target.pixelOffset, x => target.pixelOffset = x, offset, duration)
                .SetTarget(target);
        }
    }
}
