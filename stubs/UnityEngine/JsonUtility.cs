// Stand-in for the Unity engine: JsonUtility, handed on to System.Text.Json over public fields (the game's
// serialized types have no properties and no private or readonly fields).
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true },
            pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
    }
}
