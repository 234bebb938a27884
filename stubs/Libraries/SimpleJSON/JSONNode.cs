// Stands in for SimpleJSON's JSONNode: the members the promotion parser reads, with the parsing
// handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// A parsed JSON value. A missing key or index gives an empty node: Count 0, string null.
    /// </summary>
    public class JSONNode
    {
        private readonly JsonElement element;

        private JSONNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Throws a JsonException on text that is not JSON.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement value = default(JsonElement);
                if (element.ValueKind == JsonValueKind.Object)
                    element.TryGetProperty(aKey, out value);
                return new JSONNode(value);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                bool found = aIndex >= 0 && aIndex < Count;
                return new JSONNode(found ? element[aIndex] : default(JsonElement));
            }
        }

        /// <summary>
        /// Items of an array; 0 for anything else.
        /// </summary>
        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        /// <summary>
        /// A string gives its text; numbers and true/false give their raw text, so int.Parse and
        /// bool.Parse read them; a missing node or null gives null.
        /// </summary>
        public static implicit operator string(JSONNode d)
        {
            switch (d.element.ValueKind)
            {
                case JsonValueKind.Undefined:
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    return d.element.GetString();
                default:
                    return d.element.GetRawText();
            }
        }
    }
}
