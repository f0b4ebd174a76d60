/*
 * Names three coordinate spaces, World being 0 and thus the default.
 */
namespace FluffyUnderware.Curvy.Utils
{
	public enum CurvySerializationSpace
	{
		World = 0,
		Self = 1,
		WorldSpline = 2,
	}
}
