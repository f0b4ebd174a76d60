// Engine stand-in: UnityEngine.AnimationCurve and Keyframe, evaluated by Hermite interpolation between keys
// (clamped before the first key and after the last).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Curve;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { m_Curve = keys.OrderBy(k => k.time).ToArray(); }

        public Keyframe[] keys { get { return m_Curve; } set { m_Curve = value.OrderBy(k => k.time).ToArray(); } }

        public float Evaluate(float time)
        {
            if (m_Curve.Length == 0) return 0f;
            if (time <= m_Curve[0].time) return m_Curve[0].value;
            for (int i = 1; i < m_Curve.Length; i++)
            {
                Keyframe a = m_Curve[i - 1], b = m_Curve[i];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                     + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return m_Curve[m_Curve.Length - 1].value;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }

        public float value { get; set; }

        public float inTangent { get; set; }

        public float outTangent { get; set; }
    }
}
