// Engine stand-in: UnityEngine.iOS, .Profiling, .Analytics and .Assertions, which the game's files import; of them only the
// iOS device generation is named (as a field type).
namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown = 0 }
}

namespace UnityEngine.Profiling
{
    public static class Profiler { }
}

namespace UnityEngine.Analytics
{
    public static class Analytics { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
