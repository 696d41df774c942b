// Stand-in for UnityEngine.JsonUtility (Unity's engine API): JSON to and from the public and
// [SerializeField] fields of a serializable type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Reads and writes JSON by reflection over the public and [SerializeField] instance fields of
    /// a type and its base types, skipping readonly and [NonSerialized] fields; enums are written
    /// as integers, and an empty input gives the type's default.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root is not an object.");
            return (T)Read(doc.RootElement, typeof(T));
        }

        public static string ToJson(object obj) => obj == null ? "" : Write(obj).ToJsonString();

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var found = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        found.Add(f);
                }
            }
            return found;
        }

        private static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (type == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (type.IsEnum) return Enum.ToObject(type, e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0);
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (e.ValueKind != JsonValueKind.Number) return Activator.CreateInstance(type);
                return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                var items = ReadItems(e, type.GetElementType());
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in ReadItems(e, type.GetGenericArguments()[0])) list.Add(item);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object obj = Activator.CreateInstance(type, true);
            foreach (var f in Fields(type))
            {
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType));
            }
            return obj;
        }

        private static ArrayList ReadItems(JsonElement e, Type itemType)
        {
            var items = new ArrayList();
            if (e.ValueKind == JsonValueKind.Array)
            {
                foreach (var item in e.EnumerateArray()) items.Add(Read(item, itemType));
            }
            return items;
        }

        private static JsonNode Write(object value)
        {
            switch (value)
            {
                // A null field is written as JSON null here, unlike Unity, which writes an empty
                // string, an empty array or an object of default values in its place.
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum en: return JsonValue.Create(Convert.ToInt64(en, CultureInfo.InvariantCulture));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IConvertible c when value.GetType().IsPrimitive: return JsonValue.Create(Convert.ToInt64(c, CultureInfo.InvariantCulture));
                case IEnumerable list:
                    var array = new JsonArray();
                    foreach (var item in list) array.Add(Write(item));
                    return array;
            }
            var obj = new JsonObject();
            foreach (var f in Fields(value.GetType())) obj[f.Name] = Write(f.GetValue(value));
            return obj;
        }
    }
}
