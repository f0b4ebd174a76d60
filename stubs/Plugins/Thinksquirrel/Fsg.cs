// Stand-in for Thinksquirrel Fsg: the game only imports the namespace with `using`, so it holds one marker.
namespace Thinksquirrel.Fsg { internal static class NamespaceMarker { } }
