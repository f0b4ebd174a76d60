// Stand-in for the DOTween library's namespace: files that only import it (`using DG.Tweening;`) build before the DOTween stand-in lands.
namespace DG.Tweening { internal static class LevelDataNamespaceMarker { } }
