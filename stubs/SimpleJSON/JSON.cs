// Stand-in for the JSON reader the game uses: read-only nodes over System.Text.Json. A missing key or
// index gives an empty node (Value "", AsInt 0, AsArray with Count 0) instead of null.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return JSONNode.Wrap(JsonSerializer.Deserialize<JsonElement>(text));
        }
    }

    public class JSONNode
    {
        internal readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        internal static JSONNode Wrap(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child)
                    ? Wrap(child) : new JSONNode(default(JsonElement));
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength()
                    ? Wrap(element[index]) : new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return element.GetRawText();
                    default:
                        return "";
                }
            }
        }

        public int AsInt
        {
            get
            {
                int result;
                int.TryParse(Value, out result);
                return result;
            }
        }

        public bool AsBool
        {
            get
            {
                bool result;
                bool.TryParse(Value, out result);
                return result;
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray ?? new JSONArray(default(JsonElement)); }
        }

        public static implicit operator string(JSONNode node)
        {
            return node is null || node.element.ValueKind == JsonValueKind.Undefined ? null : node.Value;
        }

        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.Undefined ? "" : element.GetRawText();
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }
    }
}
