/*
 * Connection lifecycle states, and whether a disconnect came from an exception.
 */
namespace pelvivel
{
	public enum netState
    {
		None = 0,
		ToConnect,
		Connected,
		ToDisconnect,
        DisConnected,
    }


    public enum DisType
    {
		Exception = 0,
		Disconnect,
    }
}
