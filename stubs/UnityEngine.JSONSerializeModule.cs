// Stand-in for the Unity engine's JsonUtility, handing on to Newtonsoft.Json: it reads and writes
// the fields that the engine serializes (public and [SerializeField] ones), never properties,
// writes a missing string as "", and makes objects without a parameterless constructor as the
// engine does, without calling one.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serialization.Fields(objectType, typeof(object))
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    .Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                if (p.PropertyType == typeof(string)) p.ValueProvider = new EmptyString(p.ValueProvider);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(Type.EmptyTypes) == null)
                {
                    c.OverrideCreator = args => RuntimeHelpers.GetUninitializedObject(objectType);
                    c.CreatorParameters.Clear();
                }
                return c;
            }
        }

        class EmptyString : IValueProvider
        {
            readonly IValueProvider inner;
            public EmptyString(IValueProvider inner) { this.inner = inner; }
            public object GetValue(object target) { return inner.GetValue(target) ?? ""; }
            public void SetValue(object target, object value) { inner.SetValue(target, value); }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            // A top-level array or list is written here as a JSON array, whereas Unity's
            // JsonUtility takes only an object at the top level and gives an empty object for an
            // array.
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }
}
