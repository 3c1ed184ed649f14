// Stand-in for the Unity engine's ScriptableObject: a data asset, made in code by CreateInstance.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type);
            asset.name = "";
            return asset;
        }
    }
}
