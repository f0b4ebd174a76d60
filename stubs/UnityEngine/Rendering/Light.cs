// Engine stand-in: UnityEngine.Light (nothing is lit; it keeps whether it is on).
namespace UnityEngine
{
    public sealed class Light : Behaviour { }
}
