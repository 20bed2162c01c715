// Stands in for the SimpleJSON library: parse, index by key or position, read numbers and strings.
// Hands on to System.Text.Json.Nodes.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        static readonly JsonSerializerOptions Opts = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly JsonNode _n;

        JSONNode(JsonNode n) { _n = n; }

        public static JSONNode Parse(string text) { return new JSONNode(JsonNode.Parse(text)); }

        /// <summary>The member; an empty node when missing.</summary>
        public JSONNode this[string key]
        {
            get { return new JSONNode(_n is JsonObject o && o.TryGetPropertyValue(key, out JsonNode v) ? v : null); }
        }

        /// <summary>The array item; an empty node when out of range.</summary>
        public JSONNode this[int i]
        {
            get { return new JSONNode(_n is JsonArray a && i >= 0 && i < a.Count ? a[i] : null); }
        }

        /// <summary>The array's length; 0 for other nodes.</summary>
        public int Count
        {
            get { return _n is JsonArray a ? a.Count : 0; }
        }

        /// <summary>The raw text of a string or number (null for an empty node).</summary>
        string Value
        {
            get
            {
                if (_n is JsonValue v && v.TryGetValue(out string s)) return s;
                return _n?.ToJsonString(Opts);
            }
        }

        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }

        double AsDouble
        {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; }
        }

        /// <summary>The node's JSON text (a string keeps its quotes).</summary>
        public override string ToString() { return _n == null ? string.Empty : _n.ToJsonString(Opts); }

        public static explicit operator string(JSONNode n) { return n?.Value; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
    }
}
