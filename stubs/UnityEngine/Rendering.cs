// Stand-in for the Unity engine: Renderer (bounds from a host-given local size, no drawing), MeshRenderer, Material, Shader (names registered with EngineHost.RegisterShader), Texture.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;

        // Local size of what is drawn, set by the host (a unit mesh scaled by the transform in Unity).
        public Vector3 size;
        public bool enabled { get; set; } = true;

        // World box: size times the lossy scale, around the transform position (rotation ignored).
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }

        public Material sharedMaterial { get => _material; set => _material = value; }

        // The first read gives this renderer its own copy of the shared material, as in Unity.
        public Material material
        {
            get
            {
                if (_material != null && _material.owner != this) _material = new Material(_material) { owner = this, name = _material.name + " (Instance)" };
                return _material;
            }
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { }

    // A material has the properties its shader was registered with, plus those given a value on it.
    public class Material : Object
    {
        readonly List<string> _given = new List<string>();
        Color _color = Color.white;
        Texture _mainTexture;
        internal Renderer owner;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            _given.AddRange(source._given);
            _color = source._color; _mainTexture = source._mainTexture; mainTextureScale = source.mainTextureScale;
        }

        void Give(string property) { if (!_given.Contains(property)) _given.Add(property); }

        public Shader shader { get; set; }
        public Color color { get => _color; set { _color = value; Give("_Color"); } }
        public Texture mainTexture { get => _mainTexture; set { _mainTexture = value; Give("_MainTex"); } }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public bool HasProperty(string name) => _given.Contains(name) || (shader != null && shader.Has(name));
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();
        // EngineHost.Reset forgets the registered names: the shaders found so far then compare equal to null.
        static Shader() { EngineHost.Resetting += () => { foreach (var s in _found.Values) s.destroyed = true; _found.Clear(); }; }
        Shader() { }

        // The names registered with EngineHost.RegisterShader; null for others (a shader missing from the build).
        public static Shader Find(string name)
        {
            if (!EngineHost.HasShader(name)) return null;
            if (!_found.TryGetValue(name, out var s)) _found[name] = s = new Shader { name = name };
            return s;
        }

        internal bool Has(string property) => EngineHost.shaders.TryGetValue(name, out var p) && Array.IndexOf(p, property) >= 0;
    }
}
