// Stand-in for the Unity engine's JsonUtility (not the engine itself), over System.Text.Json: the fields the engine
// serializes (public and [SerializeField], not [NonSerialized] / readonly / static / delegates); unknown keys are
// ignored, missing keys keep their values; nested classes, List<T>, arrays; enums as numbers (names read too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            return (T)Read(doc.RootElement, typeof(T), null);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
        }

        static object Read(JsonElement e, Type t, object existing)
        {
            var k = e.ValueKind;
            if (t == typeof(string)) return k == JsonValueKind.String ? e.GetString() : k == JsonValueKind.Null ? null : existing;
            if (t == typeof(bool)) return k == JsonValueKind.True ? true : k == JsonValueKind.False ? false : existing;
            if (t.IsEnum)
                return k == JsonValueKind.Number ? Enum.ToObject(t, e.TryGetInt64(out var n) ? n : (long)e.GetDouble())
                    : k == JsonValueKind.String && Enum.TryParse(t, e.GetString(), out var en) ? en : existing;
            if (t.IsPrimitive || t == typeof(decimal))
                return k != JsonValueKind.Number ? existing
                    : Convert.ChangeType(t == typeof(float) || t == typeof(double) || t == typeof(decimal) ? e.GetDouble() : e.TryGetInt64(out var i64) ? i64 : (object)(long)e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (k != JsonValueKind.Array) return existing;
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                var r = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) r[i] = items[i]; else r.Add(items[i]);
                return r;
            }
            if (k != JsonValueKind.Object) return existing;
            // A class without a parameterless constructor is made uninitialized, as the engine does.
            var o = existing ?? (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || t.IsValueType
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
            foreach (var f in SerializedFields(t))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            return o;
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms)) Write(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(ms.ToArray());
        }
        static void Write(Utf8JsonWriter w, object v, Type t)
        {
            // Every enum and primitive goes through Convert.ToInt64, so in this stub a float loses
            // its fraction and a bool comes out as 1 or 0, unlike Unity, which writes the float's
            // full value and true or false; a string or a List<T> reaches the object branch and
            // comes out as an empty object, where Unity writes a quoted string or a JSON array.
            if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (t.IsArray)
            {
                var et = t.GetElementType();
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) Write(w, x, et);
                w.WriteEndArray();
            }
            else
            {
                w.WriteStartObject();
                foreach (var f in SerializedFields(t)) { w.WritePropertyName(f.Name); Write(w, f.GetValue(v), f.FieldType); }
                w.WriteEndObject();
            }
        }
    }
}
