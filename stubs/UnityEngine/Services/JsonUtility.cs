// Stand-in for UnityEngine's JsonUtility (the Unity engine is not here): Unity's rules over fields,
// not properties: public and [SerializeField] fields of [Serializable] types, engine structs
// (Vector3, Vector3Int...) as {"x":..}, arrays and List<T>, enums as numbers, null text as "",
// null lists as [] and null objects as their defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        class Member { public string Name; public Type Type; public Func<object, object> Get; public Action<object, object> Set; }

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// A top-level array or List&lt;T&gt; is written here as a JSON array, while Unity's ToJson
        /// handles only objects at the top level and gives "{}" for an array.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            var buffer = new MemoryStream();
            using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4 }))
                Write(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(buffer.ToArray());
        }

        /// <summary>
        /// Here T may be an array, and a UnityEngine.Object subclass is simply made new by New;
        /// Unity's FromJson throws ArgumentException for a top-level array and refuses to create
        /// new MonoBehaviour or ScriptableObject instances, pointing to FromJsonOverwrite instead.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            using (var doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && Serializable(e);
            if (typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Assembly == typeof(JsonUtility).Assembly;
        }

        // Base fields first; an engine struct without public fields is written through its x/y/z properties.
        static List<Member> Members(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            var list = chain.SelectMany(c => c.GetFields(Inst))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
                .Select(f => new Member { Name = f.Name, Type = f.FieldType, Get = f.GetValue, Set = f.SetValue }).ToList();
            Type last = chain[chain.Count - 1];
            if (list.Count == 0 && last.IsValueType && last.Assembly == typeof(JsonUtility).Assembly)
                list = last.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && Serializable(p.PropertyType))
                    .Select(p => new Member { Name = p.Name, Type = p.PropertyType, Get = p.GetValue, Set = p.SetValue }).ToList();
            return list;
        }

        static object New(Type t) => t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static void Write(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToDecimal(v));
            else if (ElementType(t) != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (object item in (IList)v) Write(w, item, ElementType(t));
                w.WriteEndArray();
            }
            else
            {
                v = v ?? New(t);
                w.WriteStartObject();
                foreach (Member m in Members(t))
                {
                    w.WritePropertyName(m.Name);
                    Write(w, m.Get(v), m.Type);
                }
                w.WriteEndObject();
            }
        }

        static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : "";
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDecimal(), t);
            Type et = ElementType(t);
            if (et != null)
            {
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et)).ToList() : new List<object>();
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            object o = New(t);
            if (e.ValueKind == JsonValueKind.Object)
                foreach (Member m in Members(t))
                    if (e.TryGetProperty(m.Name, out JsonElement v)) m.Set(o, Read(v, m.Type));
            return o;
        }
    }
}
