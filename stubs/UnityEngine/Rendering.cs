// Stand-in for the Unity engine's rendering: cameras, renderers, materials, shaders, textures and sprites.
// Nothing is drawn; each keeps what it was last told.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Default, Perspective, Orthographic, CustomAxis
    }

    /// <summary>A camera looking along +z; one world unit is one screen pixel, the screen's centre on the camera's position.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float fieldOfView = 60f;
        public TransparencySortMode transparencySortMode;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Camera c in go.GetComponents<Camera>())
                            if (c.enabled) return c;
                return null;
            }
        }

        public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(position.x - c.x + Screen.width / 2f, position.y - c.y + Screen.height / 2f, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(pos.x - Screen.width / 2f + c.x, pos.y - Screen.height / 2f + c.y, c.z), Vector3.forward);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        /// <summary>The renderer that made this material as its own copy, if one did.</summary>
        internal Renderer instanceOf;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name + " (Instance)";
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }

        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(0f, 0f, 0f, 0f); }
    }

    /// <summary>As in Unity, material and materials hand out this renderer's own copies of the materials it was given.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled = true;

        /// <summary>A renderer given no material has the default one.</summary>
        void GiveDefault()
        {
            if (shared.Length == 0) shared = new[] { new Material(Shader.Find(this is SpriteRenderer ? "Sprites/Default" : "Standard")) { name = "Default-Material" } };
        }

        /// <summary>The material as given, shared with other renderers: reading it makes no copy.</summary>
        public Material sharedMaterial
        {
            get
            {
                GiveDefault();
                return shared[0];
            }
        }

        Material Own(int i)
        {
            if (shared[i] != null && shared[i].instanceOf != this) shared[i] = new Material(shared[i]) { instanceOf = this };
            return shared[i];
        }

        public Material material
        {
            get
            {
                GiveDefault();
                return Own(0);
            }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                var list = new Material[shared.Length];
                for (int i = 0; i < shared.Length; i++) list[i] = Own(i);
                return list;
            }
            set { shared = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        /// <summary>Where the sprite sits in its texture, in pixels; its size is the sprite's own size.</summary>
        public Rect rect;
    }

    public class Texture : Object { }

    /// <summary>Remembers what was last drawn into it and with which material.</summary>
    public class RenderTexture : Texture
    {
        internal Texture drawnFrom;
        internal Material drawnWith;
    }

    public static class Graphics
    {
        /// <summary>Draws source into dest through the material: nothing is drawn, dest remembers both.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            dest.drawnFrom = source;
            dest.drawnWith = mat;
        }
    }
}
