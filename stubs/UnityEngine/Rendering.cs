// Stand-in for Unity's rendering, animation and particle types (UnityEngine): they hold the values
// the scripts set and read, and an Animator enters the states its controller (given by the host)
// names; nothing is drawn, animated or emitted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Color color { get; set; } = Color.white;
        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name; color = source.color;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.vectors) vectors[p.Key] = p.Value;
        }
        public void SetFloat(string property, float value) => floats[property] = value;
        public void SetVector(string property, Vector4 value) => vectors[property] = value;
        public Vector4 GetVector(string property) => vectors.TryGetValue(property, out var v) ? v : default;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color value) => colors[property] = value;
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }

    public class Renderer : Component
    {
        Material material_;
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>The renderer's own copy of its material, made on first use as in Unity.</summary>
        public Material material
        {
            get => material_ ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material();
            set => material_ = value;
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.colors.Clear();
            foreach (var p in block.colors) dest.colors[p.Key] = p.Value;
        }
        public void SetPropertyBlock(MaterialPropertyBlock source)
        {
            block.colors.Clear();
            foreach (var p in source.colors) block.colors[p.Key] = p.Value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        /// <summary>Seen by an active camera: the object's position lies inside its view.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy
            && Engine.Objects().Select(g => g.GetComponent<Camera>()).Any(c => c != null && c.isActiveAndEnabled && c.Sees(transform.position));
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        /// <summary>The part of the animator controller the scripts read (the host sets it): the state
        /// it starts in when enabled, and the state a value of an int parameter leads to; another value
        /// of that parameter leads to a state the scripts don't name. A disabled animator is in no state
        /// and a parameter set then moves none.</summary>
        public string defaultState = "";
        public Dictionary<(string parameter, int value), string> states = new Dictionary<(string, int), string>();
        void OnEnable() => state = defaultState;
        void OnDisable() => state = "";
        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
            if (enabled && states.Keys.Any(k => k.parameter == name)) state = states.TryGetValue((name, value), out string s) ? s : "";
        }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        string state = "";
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = stateName;
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
        {
            if (stateNameHash != state.GetHashCode()) state = "#" + stateNameHash;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);
    }

    public class ParticleSystem : Component
    {
        public float startLifetime { get; set; } = 5f;
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public void Clear() { }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name) { this.name = name; }
        public bool IsName(string stateName) => name == stateName;
        public int fullPathHash => name.GetHashCode();
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return Math.Abs(p.x - c.x) <= w && Math.Abs(p.y - c.y) <= h;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HideInInspector : System.Attribute { }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class TooltipAttribute : System.Attribute { public TooltipAttribute(string tooltip) { } }
}
