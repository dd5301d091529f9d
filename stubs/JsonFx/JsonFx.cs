// Replacement for the JsonFx.Json library (not served here): only the members the project calls,
// JsonNameAttribute, JsonIgnoreAttribute, JsonWriter.Serialize and JsonReader.Deserialize. The work
// is handed on to Newtonsoft.Json, with the conventions the messages rely on: public get/set
// properties and public fields under their JsonName key, a member whose value Equals its
// [DefaultValue] (same boxed type) left out, [JsonIgnore] members left out both ways, enums by name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class JsonNameAttribute : Attribute
    {
        public JsonNameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class JsonIgnoreAttribute : Attribute
    {
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, JsonFxContract.Settings);
        }
    }

    public static class JsonReader
    {
        public static object Deserialize(string value, Type type)
        {
            return JsonConvert.DeserializeObject(value, type, JsonFxContract.Settings);
        }
    }

    class JsonFxContract : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContract(),
            Converters = { new StringEnumConverter() },
        };

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            foreach (PropertyInfo p in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                    members.Add(p);
            foreach (FieldInfo f in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (!f.IsInitOnly)
                    members.Add(f);
            members.RemoveAll(m => m.IsDefined(typeof(JsonIgnoreAttribute), true));
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            JsonNameAttribute name = member.GetCustomAttribute<JsonNameAttribute>(true);
            if (name != null)
                property.PropertyName = name.Name;
            DefaultValueAttribute defaultValue = member.GetCustomAttribute<DefaultValueAttribute>(true);
            if (defaultValue != null)
            {
                IValueProvider provider = property.ValueProvider;
                object expected = defaultValue.Value;
                property.ShouldSerialize = owner =>
                {
                    object value = provider.GetValue(owner);
                    return expected == null ? value != null : !expected.Equals(value);
                };
            }
            return property;
        }
    }
}

namespace JsonFx.Serialization
{
    /// <summary>Only for the using lines that name this namespace; no type of it is used.</summary>
    static class NamespaceMarker
    {
    }
}
