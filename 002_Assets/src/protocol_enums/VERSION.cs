/*
 * PROTO_A and PROTO_C share value 1, so they compare equal.
 */
namespace Elvizo
{
	public enum VERSION
	{
		PROTO_A = 1,
		PROTO_B = 0,
		PROTO_C = 1,
	}
}
