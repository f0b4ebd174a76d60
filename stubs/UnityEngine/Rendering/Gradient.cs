// Engine stand-in: UnityEngine.Gradient, colour and alpha keys blended over 0..1.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Vector4 c = Blend(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time);
            Vector4 a = Blend(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Vector4(m_AlphaKeys[i].alpha, 0f, 0f, 0f), time);
            return new Color(c.x, c.y, c.z, a.x);
        }

        static Vector4 Blend(int count, Func<int, float> timeOf, Func<int, Vector4> valueOf, float time)
        {
            if (count == 0) return Vector4.one;
            if (time <= timeOf(0)) return valueOf(0);
            for (int i = 1; i < count; i++)
                if (time <= timeOf(i))
                {
                    float span = timeOf(i) - timeOf(i - 1);
                    float t = span <= 0f ? 1f : (time - timeOf(i - 1)) / span;
                    return valueOf(i - 1) + (valueOf(i) - valueOf(i - 1)) * t;
                }
            return valueOf(count - 1);
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
