// Stand-in for UnityEngine.Resources (the engine is absent here): Load gives what the driver
// registered under that path through Engine.AddResource, else null as Unity does for a missing
// path; art asked for by its type (a clip, a texture, a mesh) that is missing here is a
// blank placeholder of that name.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (Load(path) is T found) return found;
            if (typeof(T) != typeof(AudioClip) && typeof(T) != typeof(Texture) && typeof(T) != typeof(Mesh)) return null;
            var blank = (T)Activator.CreateInstance(typeof(T), true);
            blank.name = path;
            return blank;
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.ToTypedArray(type, Engine.LiveObjectsOfType(type, true)); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
    }
}
