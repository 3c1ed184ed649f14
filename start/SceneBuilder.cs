using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Builds a scene in code: one GameObject per behaviour, named after its class. Fill then points
    /// each null field of a game behaviour type at the scene's object of that type, and gives each
    /// null field of an engine type a blank placeholder: a child object named after the field.
    /// </summary>
    public class SceneBuilder
    {
        static readonly Assembly engine = typeof(GameObject).Assembly;
        readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        public SceneBuilder Add(params Type[] types)
        {
            foreach (Type type in types)
                behaviours.Add((MonoBehaviour)new GameObject(type.Name).AddComponent(type));
            return this;
        }

        public T Get<T>() where T : MonoBehaviour
        {
            return (T)behaviours.Find(b => b is T);
        }

        /// <summary>Fills the null fields of every behaviour added so far, and of their placeholders.</summary>
        public SceneBuilder Fill()
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Fill(b);
            return this;
        }

        void Fill(MonoBehaviour b)
        {
            for (Type t = b.GetType(); t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (field.GetValue(b) != null) continue;
                    object value = Placeholder(b, field.Name, field.FieldType);
                    if (value != null) field.SetValue(b, value);
                }
        }

        object Placeholder(MonoBehaviour owner, string name, Type type)
        {
            if (type.Assembly != engine)
                return behaviours.Find(x => type.IsInstanceOfType(x));
            if (type == typeof(GameObject)) return Child(owner.transform, name);
            if (type == typeof(Transform)) return Child(owner.transform, name).transform;
            if (typeof(Component).IsAssignableFrom(type)) return Child(owner.transform, name).AddComponent(type);
            return null;
        }

        /// <summary>A new child object of parent, named name.</summary>
        public static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>A new child object of parent, named name, holding a new T.</summary>
        public static T Child<T>(Transform parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>A sprite list holding a blank sprite for each name, in order.</summary>
        public static ScriptableObjectSpriteList Sprites(IEnumerable<string> names)
        {
            var list = ScriptableObject.CreateInstance<ScriptableObjectSpriteList>();
            list.spriteList = names.Select(n => new Sprite { name = n }).ToList();
            return list;
        }
    }
}
