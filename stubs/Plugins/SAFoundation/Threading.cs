// Stand-in for Stan's Assets Foundation threading helpers: the game only imports the namespace with `using`, so it holds one marker.
namespace SA.Foundation.Threading { internal static class NamespaceMarker { } }
