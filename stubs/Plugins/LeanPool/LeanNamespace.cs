// Stand-in for the LeanPool library's namespace: files that only import it (`using Lean;`) build before the LeanPool stand-in lands.
namespace Lean { internal static class LevelDataNamespaceMarker { } }
