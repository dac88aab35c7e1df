// Stand-in for the engine's Java bridge (the engine is absent here): off Android there is no Java
// VM, so creating a Java class or object throws, as the engine does (callers catch it).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }
        public T Call<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM off Android"); }
        public T GetStatic<T>(string fieldName) { throw new Exception("AndroidJavaObject: no Java VM off Android"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw new Exception("AndroidJavaClass: no Java VM off Android (" + className + ")"); }
    }
}
