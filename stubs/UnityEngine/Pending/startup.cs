// Engine stand-in (pending, to fold in): AndroidJavaRunnable, the delegate Java runs on its UI thread; with no Java runtime nothing runs it.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();
}
