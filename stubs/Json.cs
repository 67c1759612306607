// Stand-ins for the two small JSON libraries the scripts call, SimpleJson and MiniJSON. Neither is
// served by NuGet, so both hand the work on to Newtonsoft.Json and give plain values: objects as
// Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJson
{
    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static object DeserializeObject(string json)
        {
            return PlainJson.Parse(json);
        }
    }

    internal static class PlainJson
    {
        internal static object Parse(string json)
        {
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return ToPlain(JToken.ReadFrom(reader));
        }

        static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    return o.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray a:
                    return a.Select(ToPlain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>The object's values, or null for text that is not a JSON object.</summary>
        public static object Deserialize(string json)
        {
            try
            {
                return SimpleJson.PlainJson.Parse(json) as Dictionary<string, object>;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
