// Stand-in for the Unity engine's Resources: the program that plays the engine's part registers how to
// make each asset the game loads by path (prefabs such as "CH/<AnimalType>" or "UI/WorldDrop").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> factories = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Stand-in only: how to make the asset at path. It is made once, on the first load; a GameObject
        /// made there is a prefab: kept outside the scene, its behaviours never woken, copied by Instantiate.</summary>
        public static void Register(string path, Func<Object> factory)
        {
            factories[path] = factory;
            loaded.Remove(path);
        }

        /// <summary>The asset at path (named after the path's last part), or null when nothing is registered there.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            if (!factories.TryGetValue(path, out Func<Object> factory)) return null;
            asset = Engine.Asset(factory);
            if (asset != null) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[path] = asset;
            return asset;
        }

        /// <summary>Forgets the assets made so far (the registrations stay), for a fresh start.</summary>
        internal static void Forget()
        {
            loaded.Clear();
        }
    }
}
