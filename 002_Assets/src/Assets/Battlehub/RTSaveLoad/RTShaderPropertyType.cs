/*
 * Enumerates six shader property kinds, numbered 0 to 5 with Unknown last.
 */
namespace Battlehub.RTSaveLoad
{
	public enum RTShaderPropertyType
	{
		Color = 0,
		Vector = 1,
		Float = 2,
		Range = 3,
		TexEnv = 4,
		Unknown = 5,
	}
}
