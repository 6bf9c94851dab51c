// Stand-in for DOTween (DG.Tweening): tween settings, sequence building and Transform/Component shortcuts.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Chaining setters write straight into the tween's fields; Append, AppendCallback and
    /// AppendInterval work at the sequence's current length, and the shortcuts build tweens on
    /// Transform values with that Transform as target.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.Target = target;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            t.Curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.Curve = curve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.CompleteCallback = action;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.AutoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>
        /// Returns the tween unchanged, since tweens here have no paused state, so unlike DOTween
        /// there is nothing to start.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static void Restart(this Tween t)
        {
            DOTween.Restart(t);
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.Length, t, null);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Length += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.Length, null, callback);
            return s;
        }

        /// <summary>
        /// includeLoops is ignored, as this stub has no loops; the length returned leaves out any
        /// delay.
        /// </summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            return t.Length;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration)
                .SetTarget(target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration).SetTarget(target);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, x => target.position = x, endValue, duration)
                .SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration)
                .SetTarget(target);
        }

        // Random offsets in the XY plane, shrinking to zero when fadeOut, then back to the start position.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[count];
            double angle = DOTween.Random.NextDouble() * 360.0;
            for (int i = 0; i < count - 1; i++)
            {
                float size = fadeOut ? strength * (1f - i / (float)(count - 1)) : strength;
                double rad = angle * Math.PI / 180.0;
                float x = (float)(Math.Cos(rad) * size);
                float y = (float)(Math.Sin(rad) * size);
                offsets[i] = snapping ? new Vector3((float)Math.Round(x), (float)Math.Round(y), 0f) : new Vector3(x, y, 0f);
                angle += 180.0 + (DOTween.Random.NextDouble() * 2.0 - 1.0) * randomness;
            }
            offsets[count - 1] = new Vector3(0f, 0f, 0f);

            Vector3 origin = default;
            Tweener tween = new Tweener(duration, () => origin = target.localPosition, e =>
            {
                if (e >= 1f)
                {
                    target.localPosition = origin;
                    return;
                }
                float at = Math.Max(e, 0f) * count;
                int k = Math.Min((int)at, count - 1);
                float f = at - k;
                Vector3 from = k == 0 ? new Vector3(0f, 0f, 0f) : offsets[k - 1];
                Vector3 to = offsets[k];
                target.localPosition = new Vector3(origin.x + from.x + (to.x - from.x) * f,
                    origin.y + from.y + (to.y - from.y) * f, origin.z + from.z + (to.z - from.z) * f);
            });
            tween.EaseType = Ease.Linear;
            return DOTween.Add(tween).SetTarget(target);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
