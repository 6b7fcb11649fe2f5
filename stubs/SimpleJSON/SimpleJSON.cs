// Stand-in for SimpleJSON: JSON.Parse and the JSONNode/JSONClass members the game uses, handing
// the parsing on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        private static readonly JsonDocumentOptions _options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        public static JSONNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text.TrimStart('\uFEFF'), _options))
            {
                return JSONNode.Wrap(document.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        protected readonly JsonElement _element;

        internal JSONNode(JsonElement element)
        {
            _element = element;
        }

        internal static JSONNode Wrap(JsonElement element)
        {
            // Arrays stay plain JSONNode here, with no AsArray or integer indexer, unlike
            // SimpleJSON's JSONArray.
            return element.ValueKind == JsonValueKind.Object ? new JSONClass(element) : new JSONNode(element);
        }

        public virtual int Count
        {
            get
            {
                if (_element.ValueKind == JsonValueKind.Object) return _element.GetPropertyCount();
                if (_element.ValueKind == JsonValueKind.Array) return _element.GetArrayLength();
                return 0;
            }
        }

        public virtual JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        public virtual JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                // A missing key gives null here, where SimpleJSON's JSONClass gives a
                // JSONLazyCreator that compares equal to null.
                return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out child) ? Wrap(child) : null;
            }
        }

        public virtual string Value
        {
            get
            {
                switch (_element.ValueKind)
                {
                    case JsonValueKind.String: return _element.GetString();
                    case JsonValueKind.Object:
                    case JsonValueKind.Array: return "";
                    default: return _element.GetRawText();
                }
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }

    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        internal JSONClass(JsonElement element) : base(element)
        {
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (JsonProperty property in _element.EnumerateObject())
            {
                yield return new KeyValuePair<string, JSONNode>(property.Name, Wrap(property.Value));
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
