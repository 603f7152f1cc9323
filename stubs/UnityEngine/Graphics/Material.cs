// Stand-in for Unity's UnityEngine.Material and UnityEngine.Shader: a material keeps every property
// (one store keyed by Shader.PropertyToID, so a name and its id address the same value) and every keyword set on it.
// Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        /// <summary>The shader of that name (one object per name; a placeholder is made on first use).</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var shader) || shader == null) shaders[name] = shader = new Shader(name);
            return shader;
        }

        /// <summary>A number for a property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of source: its shader, properties and keywords.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.properties)
                properties[p.Key] = p.Value is float[] a ? (float[])a.Clone() : p.Value;
            keywords.UnionWith(source.keywords);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(int id) => properties.TryGetValue(id, out var v) && v is T t ? t : default;

        // Floats and ints share one number, as in Unity's SetInt/GetInt.
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => properties[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => Get<float>(nameID);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);

        // Colours and vectors share one four-number value, as in Unity.
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => properties[nameID] = value;
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => Get<Vector4>(nameID);
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => SetVector(nameID, new Vector4(value.r, value.g, value.b, value.a));
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID)
        {
            var v = GetVector(nameID);
            return new Color(v.x, v.y, v.z, v.w);
        }

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => properties[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => Get<Texture>(nameID);

        /// <summary>Keeps a copy of the values, as Unity uploads them.</summary>
        public void SetFloatArray(string name, float[] values) => SetFloatArray(Shader.PropertyToID(name), values);
        public void SetFloatArray(int nameID, float[] values) => properties[nameID] = (float[])values.Clone();
        public float[] GetFloatArray(string name) => GetFloatArray(Shader.PropertyToID(name));
        public float[] GetFloatArray(int nameID) => (float[])Get<float[]>(nameID)?.Clone();

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }
}
