// Stands in for engine members the PvP dialogs call that the stand-in lacked: Transform.Rotate(x, y, z, Space).
namespace UnityEngine
{
    public static class PvpTransformExtensions
    {
        public static void Rotate(this Transform transform, float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            transform.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }
    }
}
