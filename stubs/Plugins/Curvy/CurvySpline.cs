// Stand-in for Curvy's CurvySpline and CurvySplineSegment: a Catmull-Rom spline through its child control points, written from how the game calls it.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public class CurvySpline : MonoBehaviour
	{
		const int Steps = 20;
		readonly List<CurvySplineSegment> controlPoints = new List<CurvySplineSegment>();
		readonly List<Vector3> samples = new List<Vector3>();
		readonly List<float> distances = new List<float>();
		readonly List<Vector3> builtFrom = new List<Vector3>();

		/// <summary>The control points in order: the spline's children that carry a CurvySplineSegment.</summary>
		public List<CurvySplineSegment> ControlPoints { get { Build(); return controlPoints; } }

		public bool IsInitialized { get { Build(); return true; } }

		public float Length { get { Build(); return distances.Count == 0 ? 0f : distances[distances.Count - 1]; } }

		public void Refresh() { builtFrom.Clear(); Build(); }

		void Start() { Refresh(); }

		public CurvySplineSegment Add(Vector3 position) { return InsertAt(transform.childCount, position); }

		public CurvySplineSegment InsertAfter(CurvySplineSegment controlPoint, Vector3 position)
		{
			return InsertAt(controlPoint == null ? transform.childCount : controlPoint.transform.GetSiblingIndex() + 1, position);
		}

		public void Delete(CurvySplineSegment controlPoint)
		{
			if (controlPoint == null) return;
			controlPoint.transform.SetParent(null);
			Destroy(controlPoint.gameObject);
			Refresh();
		}

		public void Clear()
		{
			foreach (CurvySplineSegment cp in ControlPoints.ToArray())
			{
				cp.transform.SetParent(null);
				Destroy(cp.gameObject);
			}
			Refresh();
		}

		CurvySplineSegment InsertAt(int sibling, Vector3 position)
		{
			var go = new GameObject("CP" + controlPoints.Count.ToString("D4"));
			go.transform.SetParent(transform, false);
			go.transform.SetSiblingIndex(sibling);
			go.transform.position = position;
			CurvySplineSegment cp = go.AddComponent<CurvySplineSegment>();
			Refresh();
			return cp;
		}

		/// <summary>Position (world) at tf in 0..1, each segment taking an equal share of tf.</summary>
		public Vector3 Interpolate(float tf)
		{
			int segment; float t;
			if (!Locate(tf, out segment, out t)) return FirstPoint();
			return transform.TransformPoint(CatmullRom(segment, t));
		}

		public Vector3 GetTangent(float tf)
		{
			int segment; float t;
			if (!Locate(tf, out segment, out t)) return Vector3.zero;
			return transform.TransformDirection(Derivative(segment, t).normalized);
		}

		public Vector3 InterpolateByDistance(float distance)
		{
			Build();
			if (samples.Count < 2) return FirstPoint();
			int i = SampleAt(distance, out float f);
			return transform.TransformPoint(Vector3.LerpUnclamped(samples[i], samples[i + 1], f));
		}

		public Vector3 GetTangentByDistance(float distance)
		{
			Build();
			if (samples.Count < 2) return Vector3.zero;
			int i = SampleAt(distance, out float f);
			return transform.TransformDirection((samples[i + 1] - samples[i]).normalized);
		}

		public float TFToDistance(float tf)
		{
			Build();
			if (samples.Count < 2) return 0f;
			float s = Mathf.Clamp01(tf) * (samples.Count - 1);
			int i = Mathf.Min((int)s, samples.Count - 2);
			return Mathf.Lerp(distances[i], distances[i + 1], s - i);
		}

		/// <summary>The tf of the point of the spline nearest to a world position.</summary>
		public float GetNearestPointTF(Vector3 position)
		{
			Build();
			if (samples.Count < 2) return 0f;
			Vector3 p = transform.InverseTransformPoint(position);
			float best = float.MaxValue, bestTF = 0f;
			for (int i = 0; i < samples.Count - 1; i++)
			{
				Vector3 a = samples[i], ab = samples[i + 1] - a;
				float f = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
				float d = (a + ab * f - p).sqrMagnitude;
				if (d < best) { best = d; bestTF = (i + f) / (samples.Count - 1); }
			}
			return bestTF;
		}

		// Rebuilds the sampled curve whenever the control points (their number or local positions) changed.
		void Build()
		{
			controlPoints.Clear();
			foreach (Transform child in transform)
			{
				CurvySplineSegment cp = child.GetComponent<CurvySplineSegment>();
				if (cp != null) controlPoints.Add(cp);
			}
			bool same = builtFrom.Count == controlPoints.Count && builtFrom.Count > 0;
			for (int i = 0; same && i < controlPoints.Count; i++) same = controlPoints[i].transform.localPosition == builtFrom[i];
			if (same) return;
			builtFrom.Clear();
			controlPoints.ForEach(cp => builtFrom.Add(cp.transform.localPosition));
			samples.Clear();
			distances.Clear();
			if (controlPoints.Count < 2) return;
			for (int s = 0; s < controlPoints.Count - 1; s++)
				for (int k = s == 0 ? 0 : 1; k <= Steps; k++)
				{
					Vector3 p = CatmullRom(s, (float)k / Steps);
					distances.Add(samples.Count == 0 ? 0f : distances[distances.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
					samples.Add(p);
				}
		}

		bool Locate(float tf, out int segment, out float t)
		{
			Build();
			segment = 0; t = 0f;
			if (controlPoints.Count < 2) return false;
			float s = Mathf.Clamp01(tf) * (controlPoints.Count - 1);
			segment = Mathf.Min((int)s, controlPoints.Count - 2);
			t = s - segment;
			return true;
		}

		int SampleAt(float distance, out float f)
		{
			distance = Mathf.Clamp(distance, 0f, distances[distances.Count - 1]);
			int i = distances.BinarySearch(distance);
			if (i < 0) i = ~i - 1;
			i = Mathf.Clamp(i, 0, samples.Count - 2);
			float span = distances[i + 1] - distances[i];
			f = span > 0f ? (distance - distances[i]) / span : 0f;
			return i;
		}

		Vector3 FirstPoint() { return controlPoints.Count > 0 ? controlPoints[0].transform.position : transform.position; }

		void Points(int segment, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
		{
			int last = controlPoints.Count - 1;
			p0 = controlPoints[Mathf.Max(segment - 1, 0)].transform.localPosition;
			p1 = controlPoints[segment].transform.localPosition;
			p2 = controlPoints[segment + 1].transform.localPosition;
			p3 = controlPoints[Mathf.Min(segment + 2, last)].transform.localPosition;
		}

		Vector3 CatmullRom(int segment, float t)
		{
			Points(segment, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3);
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
		}

		Vector3 Derivative(int segment, float t)
		{
			Points(segment, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3);
			return 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * t) + (3f * p1 - p0 - 3f * p2 + p3) * (3f * t * t));
		}
	}

	/// <summary>A control point of a CurvySpline (a child object of the spline).</summary>
	public class CurvySplineSegment : MonoBehaviour
	{
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public interface ICurvyMetadata { }
}

namespace FluffyUnderware.Curvy.Controllers { internal static class NamespaceMarker { } }
