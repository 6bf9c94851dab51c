// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases and callback delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens move only through GotoTime with the time since play began: a Tweener captures its
    /// start values on the first step past its delay and applies eased progress, while a Sequence
    /// keeps entries sorted by start time and drives its nested tweens and callbacks itself.
    /// </summary>
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only eight of DOTween's ease values exist here; Evaluate treats Unset like OutQuad, which is
    /// DOTween's default ease.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutQuad,
        InExpo,
        OutElastic,
        InBack,
        OutBack
    }

    /// <summary>
    /// Unlike DOTween's Tween, this has no loops, pausing, ids or update types, only forward
    /// movement and rewind.
    /// </summary>
    public abstract class Tween
    {
        internal object Target;
        internal float Delay;
        internal float Length;
        internal Ease EaseType = Ease.Unset;
        internal AnimationCurve Curve;
        internal TweenCallback CompleteCallback;
        internal float Elapsed;
        internal bool Complete;
        internal bool Killed;
        internal bool Sequenced;
        internal bool AutoKill = true;

        // Moves to `time` seconds after the tween began playing (delay included); true once complete.
        internal bool GotoTime(float time)
        {
            if (Complete)
            {
                return true;
            }
            if (time < Delay)
            {
                return false;
            }
            float position = time - Delay;
            Goto(position);
            if (position >= Length)
            {
                Complete = true;
                CompleteCallback?.Invoke();
            }
            return Complete;
        }

        internal abstract void Goto(float position);

        // Back to the start values, ready to play again.
        internal virtual void Rewind()
        {
            Elapsed = 0f;
            Complete = false;
        }

        internal float Evaluate(float t)
        {
            if (Curve != null)
            {
                return Curve.Evaluate(t);
            }
            if (t >= 1f)
            {
                return 1f;
            }
            double x = t;
            const double s = 1.70158;
            switch (EaseType)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.InExpo:
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutElastic:
                    return t <= 0f ? 0f : (float)(Math.Pow(2, -10 * x) * Math.Sin((10 * x - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InBack:
                    return (float)((s + 1) * x * x * x - s * x * x);
                case Ease.OutBack:
                    return (float)(1 + (s + 1) * Math.Pow(x - 1, 3) + s * Math.Pow(x - 1, 2));
                default:
                    return (float)(1 - (1 - x) * (1 - x));
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action _begin;
        private readonly Action<float> _apply;
        private bool _begun;

        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            Length = duration;
            _begin = begin;
            _apply = apply;
        }

        internal override void Goto(float position)
        {
            if (!_begun)
            {
                _begun = true;
                _begin();
            }
            float t = Length > 0f ? Math.Min(position / Length, 1f) : 1f;
            _apply(Evaluate(t));
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (_begun)
            {
                _apply(Evaluate(0f));
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Entry
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
        }

        private readonly List<Entry> _entries = new List<Entry>();

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            int i = _entries.Count;
            while (i > 0 && _entries[i - 1].At > at)
            {
                i--;
            }
            _entries.Insert(i, new Entry { At = at, Tween = tween, Callback = callback });
            if (tween != null)
            {
                DOTween.Remove(tween);
                tween.Sequenced = true;
                Length = Math.Max(Length, at + tween.Delay + tween.Length);
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            for (int i = _entries.Count - 1; i >= 0; i--)
            {
                _entries[i].Fired = false;
                _entries[i].Tween?.Rewind();
            }
        }

        internal override void Goto(float position)
        {
            bool end = position >= Length;
            for (int i = 0; i < _entries.Count; i++)
            {
                Entry e = _entries[i];
                float local = end ? float.PositiveInfinity : position - e.At;
                if (local < 0f)
                {
                    break;
                }
                if (e.Tween != null)
                {
                    e.Tween.GotoTime(local);
                }
                else if (!e.Fired)
                {
                    e.Fired = true;
                    e.Callback?.Invoke();
                }
            }
        }
    }
}
