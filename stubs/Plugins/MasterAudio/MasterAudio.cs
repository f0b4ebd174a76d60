// Stand-in for Dark Tonic Master Audio: the game only imports the namespace with `using`, so it holds one marker.
namespace DarkTonic.MasterAudio { internal static class NamespaceMarker { } }
