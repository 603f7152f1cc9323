// Stand-in for Unity's JsonUtility, and for the field rules of Unity's serializer that Instantiate shares:
// public and [SerializeField] fields of serializable types ([Serializable] classes/structs, arrays and List<T>,
// enums as numbers, Vector/Color as objects). UnityEngine.Object references are not written to JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(ms, options)) WriteObject(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            if (typeof(Object).IsAssignableFrom(typeof(T)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            var obj = Serialization.New(typeof(T));
            // Malformed JSON makes JsonDocument.Parse throw System.Text.Json's JsonException here,
            // whereas Unity's JsonUtility reports a JSON parse error as an ArgumentException.
            using var doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, obj, typeof(T));
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType());
        }

        /// <summary>
        /// Fields that hold UnityEngine.Object references, or arrays and lists of them, are left
        /// out of the JSON entirely in this stub, whereas Unity's JsonUtility writes such a
        /// reference as an object carrying its instanceID.
        /// </summary>
        static bool IsReference(Type t) => typeof(Object).IsAssignableFrom(Serialization.ElementType(t) ?? t);

        static void WriteObject(Utf8JsonWriter w, object o, Type type)
        {
            w.WriteStartObject();
            foreach (var f in Serialization.Fields(type).Where(f => !IsReference(f.FieldType)))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(o), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (Serialization.ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, e);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Serialization.New(t), t);
        }

        // Fields present in the JSON are set; the others keep their values. Values of the wrong kind are skipped.
        static void ReadInto(JsonElement e, object o, Type type)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Serialization.Fields(type))
                if (!IsReference(f.FieldType) && e.TryGetProperty(f.Name, out var p))
                    f.SetValue(o, Read(p, f.FieldType, f.GetValue(o)));
        }

        static object Read(JsonElement e, Type t, object current)
        {
            var kind = e.ValueKind;
            if (t == typeof(string)) return kind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool)) return kind is JsonValueKind.True or JsonValueKind.False ? e.GetBoolean() : current;
            if (t.IsEnum || t.IsPrimitive)
            {
                if (kind != JsonValueKind.Number) return current;
                if (t.IsEnum) return Enum.ToObject(t, e.TryGetInt64(out var l) ? l : (long)e.GetDouble());
                return e.TryGetInt64(out var n) && t != typeof(float) && t != typeof(double)
                    ? Convert.ChangeType(n, t, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (Serialization.ElementType(t) is Type et)
            {
                if (kind != JsonValueKind.Array) return current;
                var items = e.EnumerateArray().Select(x => Read(x, et, Serialization.ElementType(et) == null && !et.IsArray ? Serialization.New(et) : null)).ToList();
                return Serialization.MakeCollection(t, et, items);
            }
            if (kind != JsonValueKind.Object) return current;
            var obj = current ?? Serialization.New(t);
            ReadInto(e, obj, t);
            return obj;
        }
    }

    internal static class Serialization
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fields = new();

        // Serialized fields, base class first, in declaration order.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(Any).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType)));
            return fields[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (ElementType(t) is Type e) return ElementType(e) == null && IsSerializable(e);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        // The element type of a T[] or List<T>, else null.
        internal static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // A new instance as Unity's serializer makes one: by the parameterless constructor, else without any.
        internal static object New(Type t) =>
            t == typeof(string) ? "" :
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        internal static object MakeCollection(Type t, Type element, IList<object> items)
        {
            if (t.IsArray)
            {
                var a = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var x in items) list.Add(x);
            return list;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        // A value as Instantiate copies it: references into the copied hierarchy go to the copies, other objects stay
        // shared, serializable classes, arrays and lists are copied deep.
        static object Copy(object v, Type t, Dictionary<Object, Object> map)
        {
            if (v == null || t.IsValueType || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (ElementType(t) is Type e) return MakeCollection(t, e, ((IEnumerable)v).Cast<object>().Select(x => Copy(x, e, map)).ToList());
            var copy = New(t);
            foreach (var f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map));
            return copy;
        }
    }
}
