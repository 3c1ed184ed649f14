// Stand-in for the Unity engine's Transform: the parent and children of a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (newParent != null) gameObject.scene = newParent.gameObject.scene;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds a child by name, or by a path of names such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }

        internal void Collect(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform child in children.ToArray()) child.Collect(list);
        }

        internal void Detach(Transform child)
        {
            children.Remove(child);
        }
    }
}
