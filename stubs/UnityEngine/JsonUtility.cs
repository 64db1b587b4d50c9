// Stand-in for the Unity engine: JsonUtility over public and [SerializeField] fields (arrays, List<T>, nested
// [Serializable] classes and structs; no dictionaries, no engine Objects), the text itself by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Compact) { WriteIndented = true, IndentSize = 4 };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : Write(obj, obj.GetType(), 0).ToJsonString(prettyPrint ? Pretty : Compact);

        /// <summary>
        /// T may be a string, a primitive, an array or a List here; Unity's JsonUtility accepts
        /// only a plain serializable class or struct at the top level.
        /// </summary>
        public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : (T)Read(JsonNode.Parse(json), typeof(T));

        // A null nested object is written with its default values, as Unity does (at most 10 levels deep).
        private static JsonNode Write(object value, Type type, int depth)
        {
            if (IsValue(type))
            {
                return JsonSerializer.SerializeToNode(value ?? "", type);
            }
            if (IsList(type, out Type element))
            {
                var array = new JsonArray();
                foreach (object item in (IEnumerable)value ?? new object[0])
                {
                    array.Add(Write(item, element, depth + 1));
                }
                return array;
            }
            var json = new JsonObject();
            if (depth <= 10)
            {
                value ??= Create(type);
                foreach (FieldInfo field in Fields(type))
                {
                    json[field.Name] = Write(field.GetValue(value), field.FieldType, depth + 1);
                }
            }
            return json;
        }

        private static object Read(JsonNode node, Type type)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (IsValue(type))
            {
                return node.Deserialize(type);
            }
            if (IsList(type, out Type element))
            {
                JsonArray items = node as JsonArray ?? new JsonArray();
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Read(items[i], element), i);
                }
                if (type.IsArray)
                {
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in array)
                {
                    list.Add(item);
                }
                return list;
            }
            object obj = Create(type);
            if (node is JsonObject json)
            {
                foreach (FieldInfo field in Fields(type))
                {
                    if (json.TryGetPropertyValue(field.Name, out JsonNode value))
                    {
                        field.SetValue(obj, Read(value, field.FieldType));
                    }
                }
            }
            return obj;
        }

        private static object Create(Type type)
        {
            bool hasCtor = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
            return hasCtor ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Unity's serialized fields, base class first.
        private static List<FieldInfo> Fields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType)
            {
                var own = new List<FieldInfo>();
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && IsSerialized(field.FieldType))
                    {
                        own.Add(field);
                    }
                }
                fields.InsertRange(0, own);
            }
            return fields;
        }

        private static bool IsSerialized(Type type)
        {
            if (IsValue(type))
            {
                return true;
            }
            if (IsList(type, out Type element))
            {
                // A list or array of lists or arrays passes this check and is written. Unity does
                // not serialize nested containers.
                return IsSerialized(element);
            }
            // Fields holding engine Objects are left out entirely here. Unity's ToJson writes them
            // as an object holding the instance ID.
            if (typeof(Object).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                return false;
            }
            return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsValue(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string);

        private static bool IsList(Type type, out Type element)
        {
            element = type.IsArray && type.GetArrayRank() == 1 ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            return element != null;
        }
    }
}
