// Replacement for the SimpleJSON library, handing the parsing on to Newtonsoft.Json. As in
// SimpleJSON, a missing key gives a node that equals null, reads as "" and 0, and can be indexed on.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal JToken token;

        public static JSONNode Parse(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? null : Wrap(JToken.Parse(json));
        }

        internal static JSONNode Wrap(JToken token)
        {
            if (token is JArray) return new JSONArray { token = token };
            if (token is JObject) return new JSONClass { token = token };
            return new JSONData { token = token };
        }

        public JSONNode this[string key] { get { return Wrap(token is JObject ? ((JObject)token)[key] : null); } }
        public JSONNode this[int index] { get { return Wrap(token is JArray && index >= 0 && index < Count ? token[index] : null); } }
        public int Count { get { return token is JContainer ? ((JContainer)token).Count : 0; } }

        public string Value
        {
            get
            {
                JValue v = token as JValue;
                if (v == null || v.Value == null) return string.Empty;
                return v.Type == JTokenType.Boolean ? v.ToString().ToLowerInvariant() : System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }
        public int AsInt { get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public long Aslong { get { long v; return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public float AsFloat { get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null) return ReferenceEquals(a, null) || a.token == null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return token == null ? string.Empty : token.ToString(Formatting.None); }
    }

    public class JSONArray : JSONNode { }
    public class JSONClass : JSONNode { }
    public class JSONData : JSONNode { }
}
