// Stand-in for MiniJSON: Json.Deserialize hands the text on to Newtonsoft.Json and returns what
// MiniJSON returns: Dictionary<string, object>, List<object>, long, double, string, bool or null
// (null for text that is not JSON).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                    return Plain(JToken.ReadFrom(r));
            }
            catch (JsonException) { return null; }
        }

        internal static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return t.Select(Plain).ToList();
                case JTokenType.Integer: var v = ((JValue)t).Value; return v is long ? v : (object)(double)t;
                case JTokenType.Float: return (double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: return (string)t;
            }
        }
    }
}
