/*
 * Generic one-argument callback type for game messages of type T.
 */
namespace pelvivel
{
	public delegate void GameMsgFunc<T>(T arg);
}
