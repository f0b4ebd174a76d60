// Engine stand-in (pending, to fold in): Transform members the character screens call.
namespace UnityEngine
{
    public static class PendingCharacterMembers
    {
        public static void Rotate(this Transform transform, float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            transform.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public static Vector3 InverseTransformVector(this Transform transform, Vector3 vector)
        {
            return transform.InverseTransformPoint(vector) - transform.InverseTransformPoint(Vector3.zero);
        }
    }
}
