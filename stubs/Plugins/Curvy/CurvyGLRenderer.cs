// Stand-in for Curvy's CurvyGLRenderer (draws splines with GL lines in the editor camera): keeps the list of splines to draw.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy.Components
{
	public class CurvyGLRenderer : MonoBehaviour
	{
		public List<GLSlotData> Splines = new List<GLSlotData>();
	}

	[System.Serializable]
	public class GLSlotData
	{
		public CurvySpline Spline;
	}
}
