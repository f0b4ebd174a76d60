// Engine stand-in: UnityEngine.Social. No game centre on this player: the local user is never signed in.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
