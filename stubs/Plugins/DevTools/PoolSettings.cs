// Stand-in for FluffyUnderware DevTools' PoolSettings, the settings object an IPool exposes (the tree reads none of its members).
namespace FluffyUnderware.DevTools
{
    [System.Serializable]
    public class PoolSettings { }
}
