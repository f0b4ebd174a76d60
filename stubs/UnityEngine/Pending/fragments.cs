// Engine stand-in (pending, to fold in): Material and Mesh as the third-party fragments and their callers use them; they keep state only.
namespace UnityEngine
{
    public class Material : Object { }

    public sealed class Mesh : Object { }
}
