// Stand-in for LuaInterface (ToLua): the game only imports the namespace with `using`, so it holds one marker.
namespace LuaInterface { internal static class NamespaceMarker { } }
