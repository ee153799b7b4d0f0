// Stand-in for Full Inspector's serializer: JSON (Newtonsoft.Json) of objects by Unity's rules for what is serialized.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FullInspector
{
    // Members written and read: instance fields that are public or [SerializeField] (inherited ones too), not static,
    // readonly, [NonSerialized], [NotSerialized], delegates or engine object references. Properties are never written.
    // Enums (values and dictionary keys) by name; nested objects and lists are replaced, not merged, on Populate.
    internal static class UnityJson
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Formatting = Formatting.Indented,
        };

        public static string Serialize(object o) => JsonConvert.SerializeObject(o, settings);
        public static void Populate(string json, object target) => JsonConvert.PopulateObject(json, target, settings);

        sealed class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly == typeof(UnityEngine.Object).Assembly && t.Namespace == "UnityEngine") break;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && !f.IsDefined(typeof(NotSerializedAttribute))
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                            members.Add(f);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (typeof(ScriptableObject).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                {
                    var create = typeof(ScriptableObject).GetMethods().First(m => m.Name == "CreateInstance" && m.IsGenericMethod).MakeGenericMethod(objectType);
                    c.DefaultCreator = () => create.Invoke(null, null);
                }
                return c;
            }
        }
    }
}
