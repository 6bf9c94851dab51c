// Stand-in for the Unity engine (UnityEngine): Color, Gradient and AnimationCurve.
using System;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        /// <summary>
        /// Only three named colors exist here, but Unity also offers others such as clear, green,
        /// blue, gray and yellow.
        /// </summary>
        public static Color red => new Color(1f, 0f, 0f, 1f);

        public static Color Lerp(Color x, Color y, float t) => LerpUnclamped(x, y, Mathf.Clamp01(t));

        public static Color LerpUnclamped(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);

        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
        public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);
        public static Color operator *(float d, Color x) => x * d;

        public static bool operator ==(Color x, Color y)
        {
            float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
            return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
        }

        public static bool operator !=(Color x, Color y) => !(x == y);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colors, GradientAlphaKey[] alphas)
        {
            colorKeys = colors;
            alphaKeys = alphas;
        }

        /// <summary>
        /// This always blends linearly between keys. Unity's gradient also has a fixed mode that
        /// steps from one key to the next, and this stub has no mode setting.
        /// </summary>
        public Color Evaluate(float time)
        {
            var c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                int i = 0;
                while (i < colorKeys.Length && colorKeys[i].time < time) i++;
                if (i == 0) c = colorKeys[0].color;
                else if (i == colorKeys.Length) c = colorKeys[i - 1].color;
                else
                {
                    var k0 = colorKeys[i - 1];
                    var k1 = colorKeys[i];
                    float t = k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 0f;
                    c = Color.Lerp(k0.color, k1.color, t);
                }
            }
            float alpha = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                int i = 0;
                while (i < alphaKeys.Length && alphaKeys[i].time < time) i++;
                if (i == 0) alpha = alphaKeys[0].alpha;
                else if (i == alphaKeys.Length) alpha = alphaKeys[i - 1].alpha;
                else
                {
                    var k0 = alphaKeys[i - 1];
                    var k1 = alphaKeys[i];
                    float t = k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 0f;
                    alpha = Mathf.Lerp(k0.alpha, k1.alpha, t);
                }
            }
            c.a = alpha;
            return c;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>
        /// This draws straight lines between keys and has no tangents, so only curves with linear
        /// tangents (such as those Linear makes) give Unity's values. Unity blends between keys
        /// along Hermite splines.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var k0 = keys[i - 1];
                    var k1 = keys[i];
                    float span = k1.time - k0.time;
                    return span > 0f ? k0.value + (k1.value - k0.value) * (time - k0.time) / span : k1.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
