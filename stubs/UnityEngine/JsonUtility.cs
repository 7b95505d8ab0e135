// Stand-in for the game engine (Unity): JsonUtility, the engine's field rules handed to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_plain = Settings(false), s_resources = Settings(true);

        static JsonSerializerSettings Settings(bool resources) => new JsonSerializerSettings
        {
            ContractResolver = new FieldsContractResolver(resources),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            FloatParseHandling = FloatParseHandling.Double,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// A null string field is written as null here; Unity's serializer writes it as an empty
        /// string.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_plain);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            var r = JsonConvert.DeserializeObject(json, type, s_plain);
            if (r != null && !type.IsValueType) Serialization.InitNulls(r);
            return r;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Overwrite(json, objectToOverwrite, false);

        // resources: a field that references an engine object holds a resources path and is loaded from it.
        internal static void Overwrite(string json, object target, bool resources)
        {
            if (string.IsNullOrEmpty(json) || target == null) return;
            JsonConvert.PopulateObject(json, target, resources ? s_resources : s_plain);
            Serialization.InitNulls(target);
        }

        static readonly ResourceRefConverter s_ref = new ResourceRefConverter();

        sealed class FieldsContractResolver : DefaultContractResolver
        {
            readonly bool _resources;
            public FieldsContractResolver(bool resources) => _resources = resources;

            protected override JsonContract CreateContract(Type type)
            {
                // Every type of the game or the engine (not an array, list or system type) is an object of fields.
                if (!type.IsPrimitive && !type.IsEnum && !type.IsArray && !type.IsInterface && !Serialization.IsList(type)
                    && !(type.Namespace ?? "").StartsWith("System") && !typeof(IDictionary).IsAssignableFrom(type))
                {
                    var oc = CreateObjectContract(type);
                    if (oc.DefaultCreator == null && !type.IsAbstract && !type.IsInterface) oc.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                    return oc;
                }
                return base.CreateContract(type);
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var list = new List<JsonProperty>();
                foreach (var f in Serialization.Fields(type))
                {
                    var ft = f.FieldType;
                    var elem = ft.IsArray ? ft.GetElementType() : Serialization.IsList(ft) ? ft.GetGenericArguments()[0] : ft;
                    // Plain JSON leaves out every field that references engine objects; Unity's
                    // JsonUtility writes such a reference as {"instanceID": n}.
                    if (typeof(IDictionary).IsAssignableFrom(ft) || !_resources && typeof(Object).IsAssignableFrom(elem)) continue;
                    if (list.Any(p => p.PropertyName == f.Name)) continue;
                    var jp = CreateProperty(f, memberSerialization);
                    jp.Readable = jp.Writable = true;
                    jp.Ignored = false;
                    if (typeof(Object).IsAssignableFrom(elem)) { if (elem == ft) jp.Converter = s_ref; else jp.ItemConverter = s_ref; }
                    list.Add(jp);
                }
                return list;
            }
        }

        sealed class ResourceRefConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType != JsonToken.String) { reader.Skip(); return null; }
                var path = (string)reader.Value;
                return string.IsNullOrEmpty(path) ? null : Resources.Load(path, objectType);
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue(value is Object o && Object.Alive(o) ? o.name : null);
        }
    }
}
