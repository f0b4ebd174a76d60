/*
 * Declares the spline library's option enums for interpolation, clamping, orientation, Bezier
 * handle modes, gizmos and update timing, plus metadata interfaces that interpolate between two
 * metadata values. The generic interface inherits the untyped one, so an implementation supplies
 * both a typed and an object-returning interpolation.
 */
using System;

namespace FluffyUnderware.Curvy
{
	public enum ConnectionHeadingEnum
	{
		/// <summary>
		/// Minus is -1, so default(ConnectionHeadingEnum) is Sharp (0).
		/// </summary>
		Minus = -1,
		Sharp = 0,
		Plus = 1,
		Auto = 2,
	}

	public enum CurvyAdvBezierModeEnum
	{
		None = 0,
		Direction = 1,
		Length = 2,
		Combine = 8,
	}

	/// <summary>
	/// Values 1, 2, 4 and 8 are separate bits and can be OR-ed despite no [Flags] attribute; the
	/// advanced variant above lacks Connections (4).
	/// </summary>
	public enum CurvyBezierModeEnum
	{
		None = 0,
		Direction = 1,
		Length = 2,
		Connections = 4,
		Combine = 8,
	}

	public enum CurvyClamping
	{
		Clamp = 0,
		Loop = 1,
		PingPong = 2,
	}

	public enum CurvyInterpolation
	{
		Linear = 0,
		CatmullRom = 1,
		TCB = 2,
		Bezier = 3,
	}

	public enum CurvyOrientation
	{
		None = 0,
		Dynamic = 1,
		Static = 2,
	}

	public enum CurvyOrientationSwirl
	{
		None = 0,
		Segment = 1,
		AnchorGroup = 2,
		AnchorGroupAbs = 3,
	}

	public enum CurvyPlane
	{
		XY = 0,
		XZ = 1,
		YZ = 2,
	}

	public enum CurvyPositionMode
	{
		Relative = 0,
		WorldUnits = 1,
	}

	public enum CurvyRepeatingOrderEnum
	{
		Random = 0,
		Row = 1,
	}

	[Flags]
	public enum CurvySplineGizmos
	{
		None = 0,
		Curve = 2,
		Approximation = 4,
		Tangents = 8,
		Orientation = 16,
		Labels = 32,
		Metadata = 64,
		Bounds = 128,
		/// <summary>
		/// All (65535) sets the low 16 bits, so it covers every listed flag.
		/// </summary>
		All = 65535,
	}

	public enum CurvyUpdateMethod
	{
		Update = 0,
		LateUpdate = 1,
		FixedUpdate = 2,
	}

	public interface ICurvyInterpolatableMetadata : ICurvyMetadata
	{
		object Value { get; }
		object InterpolateObject(ICurvyMetadata b, float f);
	}

	public interface ICurvyInterpolatableMetadata<U> : ICurvyInterpolatableMetadata, ICurvyMetadata
	{
		U Interpolate(ICurvyMetadata b, float f);
	}

	public enum OrientationAxisEnum
	{
		Up = 0,
		Down = 1,
		Forward = 2,
		Backward = 3,
		Left = 4,
		Right = 5,
	}

	public enum OrientationModeEnum
	{
		None = 0,
		Orientation = 1,
		Tangent = 2,
	}
}
