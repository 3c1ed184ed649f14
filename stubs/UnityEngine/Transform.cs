// Stand-in for the Unity engine's Transform: the parent and children of a GameObject, and its
// position, rotation and scale, kept as given (local to the parent) with world values worked out.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        Transform parentTransform;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>With worldPositionStays the world position, rotation and scale are kept; else the local ones.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;
            var subtree = new List<GameObject>();
            Collect(subtree);
            var before = subtree.ConvertAll(g => g.activeInHierarchy);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (newParent != null) gameObject.scene = newParent.gameObject.scene;
            // Moving under an inactive parent (or out of one) disables (or enables) the behaviours, as in Unity.
            for (int i = 0; i < subtree.Count; i++)
                if (before[i] != subtree[i].activeInHierarchy) Engine.ActiveChanged(subtree[i]);
            if (!worldPositionStays) return;
            position = worldPos;
            rotation = worldRot;
            Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.ToWorld(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        /// <summary>A point in this transform's space, in world space.</summary>
        internal Vector3 ToWorld(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? inParent : parentTransform.ToWorld(inParent);
        }

        /// <summary>A world point, in this transform's space.</summary>
        Vector3 ToLocal(Vector3 world)
        {
            Vector3 inParent = parentTransform == null ? world : parentTransform.ToLocal(world);
            Vector3 p = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>Turns the forward (z) axis towards the point, with y towards world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward != Vector3.zero) rotation = Quaternion.LookRotation(forward, Vector3.up);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The place among the parent's children, or among the scene's root objects.</summary>
        public int GetSiblingIndex()
        {
            if (parentTransform != null) return parentTransform.children.IndexOf(this);
            int index = 0;
            foreach (GameObject go in Engine.objects)
            {
                if (go == gameObject) return index;
                if (go.transform.parentTransform == null && go.scene.name == gameObject.scene.name) index++;
            }
            return index;
        }

        public void SetAsLastSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Add(this);
            }
            else if (Engine.objects.Remove(gameObject))
            {
                Engine.objects.Add(gameObject);
            }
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

        /// <summary>Hands parent, children and local values on to a Transform that replaces this one (e.g. a RectTransform).</summary>
        internal void HandOver(Transform other)
        {
            other.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            foreach (Transform child in children)
            {
                child.parentTransform = other;
                other.children.Add(child);
            }
            children.Clear();
            parentTransform = null;
            other.localPos = localPos;
            other.localRot = localRot;
            other.localScl = localScl;
        }
    }
}
