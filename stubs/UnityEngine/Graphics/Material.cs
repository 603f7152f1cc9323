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

        public Material(Shader shader) => name = shader != null ? shader.name : "";

        /// <summary>A copy of source: its name, properties and keywords.</summary>
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.properties)
                properties[p.Key] = p.Value is float[] a ? (float[])a.Clone() : p.Value;
            keywords.UnionWith(source.keywords);
        }

        public Color color { set => SetColor("_Color", value); }
        public Texture mainTexture { set => SetTexture("_MainTex", value); }

        // Floats and ints share one number, as in Unity's SetInt/GetInt.
        public void SetFloat(string name, float value) => properties[Shader.PropertyToID(name)] = value;
        public void SetInt(string name, int value) => SetFloat(name, value);

        // Colours and vectors share one four-number value, as in Unity.
        public void SetVector(string name, Vector4 value) => properties[Shader.PropertyToID(name)] = value;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => properties[nameID] = new Vector4(value.r, value.g, value.b, value.a);

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => properties[nameID] = value;

        /// <summary>Keeps a copy of the values, as Unity uploads them.</summary>
        public void SetFloatArray(string name, float[] values) => properties[Shader.PropertyToID(name)] = (float[])values.Clone();
        public float[] GetFloatArray(string name) => (float[])(properties.GetValueOrDefault(Shader.PropertyToID(name)) as float[])?.Clone();

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }
}
