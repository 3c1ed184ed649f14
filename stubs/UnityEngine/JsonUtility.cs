// Stand-in for the Unity engine's JsonUtility, on System.Text.Json: the public fields of the object, as Unity writes them.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { for (int i = info.Properties.Count - 1; i >= 0; i--) if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i); } }
            }
        };

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }
}
