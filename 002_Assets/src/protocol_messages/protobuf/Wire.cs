/*
 * Protobuf wire-type codes; group types 3 and 4 are not declared.
 */
namespace SilentOrbit.ProtocolBuffers
{
	public enum Wire
	{
		Varint = 0,
		Fixed64 = 1,
		LengthDelimited = 2,
		Fixed32 = 5,
	}
}
