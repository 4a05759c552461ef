// Stand-in for JsonFx (JsonFx.Json): the JSON attributes, reader and writer that the game calls,
// handing the work on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    /// <summary>Leaves a field or property out of JSON.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
    }

    /// <summary>
    /// Only PrettyPrint is read here; the other options of JsonFx's writer settings do not exist in
    /// this stub.
    /// </summary>
    public class JsonWriterSettings
    {
        public bool PrettyPrint;
    }

    /// <summary>Writes public fields and properties, skipping [JsonIgnore] ones and loops.</summary>
    public static class JsonWriter
    {
        /// <summary>
        /// Reference loops are dropped and every serialization error is marked handled, so
        /// Serialize skips what it cannot write where JsonFx's writer would throw.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new IgnoreResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Error = (s, e) => e.ErrorContext.Handled = true,
        };

        public static string Serialize(object value)
        {
            return Serialize(value, null);
        }

        public static string Serialize(object value, JsonWriterSettings settings)
        {
            var format = settings != null && settings.PrettyPrint ? Formatting.Indented : Formatting.None;
            return JsonConvert.SerializeObject(value, format, Settings);
        }

        private class IgnoreResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member.IsDefined(typeof(JsonIgnoreAttribute), true))
                {
                    property.Ignored = true;
                }
                return property;
            }
        }
    }

    /// <summary>Reads JSON into typed objects, or untyped into Dictionary&lt;string, object&gt;, object[] and plain values.
    /// A typed object may name a derived type with a "$type" hint written first ("Namespace.Type, Assembly").</summary>
    public static class JsonReader
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = JsonWriter.Settings.ContractResolver,
            Error = JsonWriter.Settings.Error,
            TypeNameHandling = TypeNameHandling.Auto,
        };

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public static object Deserialize(string json)
        {
            return string.IsNullOrEmpty(json) ? null : Plain(JToken.Parse(json));
        }

        private static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in (JObject)token)
                    {
                        dict[p.Key] = Plain(p.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token)
                    {
                        list.Add(Plain(item));
                    }
                    return list.ToArray();
                case JTokenType.Integer:
                    var l = token.Value<long>();
                    return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
