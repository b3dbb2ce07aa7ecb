// Stand-in for the JSON reader the game uses: nodes over System.Text.Json. A missing key or index
// gives an empty node (Value "", AsInt 0, AsArray with Count 0) instead of null; setting AsInt on a
// key of an object writes that key.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return JSONNode.Wrap(JsonNode.Parse(text), null, null);
        }
    }

    public class JSONNode
    {
        internal readonly JsonNode node;
        private readonly JsonObject parent;
        private readonly string key;

        internal JSONNode(JsonNode node, JsonObject parent, string key)
        {
            this.node = node;
            this.parent = parent;
            this.key = key;
        }

        internal static JSONNode Wrap(JsonNode node, JsonObject parent, string key)
        {
            return node is JsonArray ? new JSONArray(node, parent, key) : new JSONNode(node, parent, key);
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                return Wrap(obj != null && obj.ContainsKey(key) ? obj[key] : null, obj, key);
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                JsonArray array = node as JsonArray;
                return Wrap(array != null && index >= 0 && index < array.Count ? array[index] : null, null, null);
            }
        }

        public string Value
        {
            get
            {
                switch (node == null ? JsonValueKind.Undefined : node.GetValueKind())
                {
                    case JsonValueKind.String:
                        return node.GetValue<string>();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return node.ToJsonString();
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
            // Writes through the parent object under the key, so this node keeps its old value,
            // and a node from Parse or an array index has no parent; SimpleJSON changes the node
            // itself.
            set { parent[key] = value; }
        }

        public bool AsBool
        {
            get
            {
                bool result;
                // Anything but true or false reads as false, where SimpleJSON reads any non-empty
                // value as true.
                bool.TryParse(Value, out result);
                return result;
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray ?? new JSONArray(null, null, null); }
        }

        public static implicit operator string(JSONNode node)
        {
            return node is null || node.node == null ? null : node.Value;
        }

        public override string ToString()
        {
            return node == null ? "" : node.ToJsonString();
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonNode node, JsonObject parent, string key) : base(node, parent, key)
        {
        }

        public int Count
        {
            get { return node is JsonArray array ? array.Count : 0; }
        }
    }
}
