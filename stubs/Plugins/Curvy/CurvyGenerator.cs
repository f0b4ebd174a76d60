// Stand-in for the Curvy Generator and DevTools types that the tree's Curvy fragments (CGTypes.cs, DevToolsTypes.cs) name; the game uses none of their members.
using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
	public class CGModule : MonoBehaviour { }
	public class CGModuleInputSlot { }
	public class CGModuleOutputSlot { }
	public class CGData { }
	public class CGDataRequestParameter { }
}

namespace FluffyUnderware.DevTools
{
	public class PoolSettings { }
}
