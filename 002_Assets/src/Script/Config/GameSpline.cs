using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Components;

/// <summary>
/// The path a level layer is laid along: wraps the CurvySpline on the same object. Its control points are
/// saved by name under FileManager's spline files and read back when the spline is initialized.
/// </summary>
public class GameSpline : MonoBehaviour
{
	private CurvySpline curvySpline;
	private GLSlotData glSlotData;

	public string SplineName { get; set; }

	public CurvySpline CurvySpline
	{
		get
		{
			if (curvySpline == null)
			{
				curvySpline = GetComponent<CurvySpline>();
				if (curvySpline == null)
				{
					curvySpline = gameObject.AddComponent<CurvySpline>();
				}
			}
			return curvySpline;
		}
	}

	public GLSlotData GLSlotData
	{
		get
		{
			if (glSlotData == null)
			{
				glSlotData = new GLSlotData { Spline = CurvySpline };
			}
			return glSlotData;
		}
	}

	public void Initialize()
	{
		if (string.IsNullOrEmpty(SplineName))
		{
			SplineName = name.Replace("(Clone)", string.Empty).Trim();
		}
		if (CurvySpline.ControlPoints.Count == 0)
		{
			string content = FileManager.Load(SplineName, FileManager.DirectoryType.GameDirectory, FileManager.FileType.CurvyPrefab);
			if (content != null)
			{
				foreach (string line in content.Split('\n'))
				{
					string[] xyz = line.Trim().Split(' ');
					if (xyz.Length == 3)
					{
						CurvySpline.Add(transform.TransformPoint(new Vector3(Parse(xyz[0]), Parse(xyz[1]), Parse(xyz[2]))));
					}
				}
			}
		}
		CurvySpline.Refresh();
	}

	/// <summary>Writes the control points (local positions, "x y z" a line) under SplineName, and the prefab that
	/// Resources.Load finds by CurvyPrefabs/&lt;name&gt;, carrying them as its children: what the editor saves into
	/// Resources, under the data folder.</summary>
	public void Save()
	{
		StringBuilder sb = new StringBuilder();
		StringBuilder prefab = new StringBuilder(": GameSpline, CurvySpline\n");
		List<string> fields = new List<string>();
		List<CurvySplineSegment> controlPoints = CurvySpline.ControlPoints;
		for (int i = 0; i < controlPoints.Count; i++)
		{
			Vector3 p = controlPoints[i].transform.localPosition;
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", p.x, p.y, p.z));
			prefab.AppendLine("CP" + i.ToString("D4") + ": CurvySplineSegment");
			fields.Add(string.Format(CultureInfo.InvariantCulture, " \"CP{0:D4}\": {{ \"Transform\": {{ \"localPos\": {{ \"x\": {1:R}, \"y\": {2:R}, \"z\": {3:R} }} }} }}", i, p.x, p.y, p.z));
		}
		FileManager.Save(SplineName, sb.ToString(), FileManager.DirectoryType.GameDirectory, FileManager.FileType.CurvyPrefab, true);
		string file = Path.Combine(Application.persistentDataPath, "Resources", FileManager.curvyFilesFolderPath, SplineName);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file + ".fields.json", "{\n" + string.Join(",\n", fields) + "\n}\n");
		File.WriteAllText(file + ".prefab", prefab.ToString());
	}

	public CurvySplineSegment AddLastControlPoint(Vector3 position)
	{
		return CurvySpline.Add(position);
	}

	public CurvySplineSegment AddNextControlPoint(CurvySplineSegment segment, Vector3 position)
	{
		return CurvySpline.InsertAfter(segment, position);
	}

	public void DeleteControlPoint(CurvySplineSegment segment)
	{
		CurvySpline.Delete(segment);
	}

	public Vector3 GetCurvySplineLastSegmentPosition()
	{
		List<CurvySplineSegment> controlPoints = CurvySpline.ControlPoints;
		return controlPoints.Count == 0 ? transform.position : controlPoints[controlPoints.Count - 1].position;
	}

	public IEnumerator RefreshAndBakeOrientation()
	{
		yield return null;
		CurvySpline.Refresh();
	}

	/// <summary>
	/// Moves every control point sideways (by orientation taken in the spline's own frame at that point: right is
	/// the spline's right-hand side) by offset, the first and last ones further along the tangent by their own offsets.
	/// </summary>
	public IEnumerator OffsetControlPointsWihtTangent(float offset, float beginControlpointOffset, float endControlpointOffset, Vector3 orientation)
	{
		yield return null;
		CurvySpline spline = CurvySpline;
		List<CurvySplineSegment> controlPoints = new List<CurvySplineSegment>(spline.ControlPoints);
		List<Vector3> moved = new List<Vector3>();
		for (int i = 0; i < controlPoints.Count; i++)
		{
			float tf = controlPoints.Count > 1 ? (float)i / (controlPoints.Count - 1) : 0f;
			Vector3 tangent = spline.GetTangent(tf);
			Vector3 side = Quaternion.LookRotation(tangent) * orientation;
			Vector3 position = controlPoints[i].position + side * offset;
			if (i == 0)
			{
				position -= tangent * beginControlpointOffset;
			}
			if (i == controlPoints.Count - 1)
			{
				position += tangent * endControlpointOffset;
			}
			moved.Add(position);
		}
		for (int i = 0; i < controlPoints.Count; i++)
		{
			controlPoints[i].position = moved[i];
		}
		spline.Refresh();
	}

	private static float Parse(string value)
	{
		return float.Parse(value, CultureInfo.InvariantCulture);
	}
}
