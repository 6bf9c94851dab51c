// Stand-in for DOTween (DG.Tweening): the global tween list (DOTween) and DOVirtual.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps live top-level tweens in one static list that only ManualUpdate advances, so nothing
    /// moves on its own; a tween placed in a sequence leaves the list and is driven by that
    /// sequence, and Clear reseeds Random so shakes repeat from run to run.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        internal static System.Random Random = new System.Random(1);

        internal static T Add<T>(T tween) where T : Tween
        {
            _tweens.Add(tween);
            return tween;
        }

        // A tween kept after completion (SetAutoKill(false)) plays again from its start.
        internal static void Restart(Tween tween)
        {
            if (tween.Killed)
            {
                return;
            }
            tween.Rewind();
            if (!_tweens.Contains(tween))
            {
                _tweens.Add(tween);
            }
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float a = 0f;
            return Add(new Tweener(duration, () => a = getter(),
                e => setter(e == 1f ? endValue : a + (endValue - a) * e)));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 a = default;
            Vector2 b = endValue;
            return Add(new Tweener(duration, () => a = getter(),
                e => setter(e == 1f ? b : new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e))));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 a = default;
            Vector3 b = endValue;
            return Add(new Tweener(duration, () => a = getter(),
                e => setter(e == 1f ? b : new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e))));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color a = default;
            Color b = endValue;
            return Add(new Tweener(duration, () => a = getter(),
                e => setter(e == 1f ? b : new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e,
                    a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e))));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static bool IsTweening(object target)
        {
            if (target == null)
            {
                return false;
            }
            foreach (Tween t in _tweens)
            {
                if (!t.Killed && !t.Complete && ReferenceEquals(t.Target, target))
                {
                    return true;
                }
            }
            return false;
        }

        public static int Kill(object target, bool complete = false)
        {
            if (target == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.Killed || t.Complete || !ReferenceEquals(t.Target, target))
                {
                    continue;
                }
                t.Killed = true;
                _tweens.Remove(t);
                if (complete)
                {
                    t.GotoTime(float.PositiveInfinity);
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Unlike DOTween, whose ManualUpdate advances only tweens set to UpdateType.Manual, this
        /// advances every listed tween by deltaTime and ignores unscaledDeltaTime.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.Killed || t.Complete || t.Sequenced)
                {
                    continue;
                }
                t.Elapsed += deltaTime;
                if (t.GotoTime(t.Elapsed))
                {
                    _tweens.Remove(t);
                    t.Killed = t.AutoKill;
                }
            }
        }

        public static void Clear()
        {
            _tweens.Clear();
            Random = new System.Random(1);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, x =>
            {
                value = x;
                onVirtualUpdate(x);
            }, to, duration);
        }
    }
}
