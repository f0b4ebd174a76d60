// Engine stand-in: the UnityEngine.Rendering namespace, which the game's files import but take nothing from.
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
