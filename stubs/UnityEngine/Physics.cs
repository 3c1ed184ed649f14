// Stand-in for the Unity engine's physics: colliders keep their boxes; RaycastAll meets those boxes, while
// Raycast and Linecast (touches, blocking checks) hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vector3.Normalize(direction);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>Layer numbers: Unity's built-in layers, then the project's own from 8 on.</summary>
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "ground", 8 }, { "blockingLayer", 9 }, { "animal", 10 }, { "animalEvent", 11 }
        };

        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        /// <summary>The layer's number, or -1 for a name that is no layer.</summary>
        public static int NameToLayer(string layerName)
        {
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) m |= 1 << layer;
            }
            return m;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>The world-space box around the collider.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return WorldBox(transform, center, size); }
        }

        /// <summary>A local box in world space, as an axis-aligned box around its eight corners.</summary>
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 min = Vector3.zero, max = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, i / 2 % 2 == 0 ? -0.5f : 0.5f, i / 4 == 0 ? -0.5f : 0.5f);
                Vector3 w = t.ToWorld(center + Vector3.Scale(corner, size));
                min = i == 0 ? w : Vector3.Min(min, w);
                max = i == 0 ? w : Vector3.Max(max, w);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        public override Bounds bounds
        {
            get { return sharedMesh == null ? base.bounds : BoxCollider.WorldBox(transform, sharedMesh.bounds.center, sharedMesh.bounds.size); }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        /// <summary>Every active collider whose box the ray crosses within maxDistance (a world query, such as a
        /// ray up through an animal to the event colliders above it), each hit at the point where the ray enters.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = Vector3.Normalize(direction);
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.Objects)
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled && Enters(origin, d, c.bounds, maxDistance, out float at))
                            hits.Add(new RaycastHit { collider = c, point = origin + d * at });
            return hits.ToArray();
        }

        /// <summary>Whether the ray meets the box within maxDistance, and how far along it enters (slab test).</summary>
        static bool Enters(Vector3 origin, Vector3 d, Bounds box, float maxDistance, out float at)
        {
            float near = 0f, far = maxDistance;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) { at = 0f; return false; }
                    continue;
                }
                float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            at = near;
            return near <= far;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
