// Engine stand-in: UnityEngine.AndroidJavaObject / AndroidJavaClass. A desktop player has no Java runtime: constructing them
// and calling into them do nothing; a call or field read answers the type's default, except that one typed as a Java object
// answers a blank AndroidJavaObject, so that chained lookups (activity -> window manager -> display) run on without one.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(); }

        public void CallStatic(string methodName, params object[] args) { }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Blank<ReturnType>(); }

        public FieldType Get<FieldType>(string fieldName) { return Blank<FieldType>(); }

        public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(); }

        public void Dispose() { }

        static T Blank<T>()
        {
            return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(typeof(T).Name) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // The delegate Java runs on its UI thread; with no Java runtime nothing runs it.
    public delegate void AndroidJavaRunnable();
}
