// Stand-in for the community "SimpleJSON" parser: read-only nodes over System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text)) return new JSONNode(doc.RootElement.Clone());
        }
    }

    public class JSONNode
    {
        // An absent key or index holds default(JsonElement), whose kind is Undefined.
        readonly JsonElement m_value;

        internal JSONNode(JsonElement value) { m_value = value; }

        public int Count
        {
            get
            {
                switch (m_value.ValueKind)
                {
                    case JsonValueKind.Array: return m_value.GetArrayLength();
                    case JsonValueKind.Object: return m_value.EnumerateObject().Count();
                    default: return 0;
                }
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                if (index < 0 || index >= Count) return new JSONNode(default);
                return new JSONNode(m_value.ValueKind == JsonValueKind.Array ? m_value[index] : m_value.EnumerateObject().ElementAt(index).Value);
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value = default;
                if (m_value.ValueKind == JsonValueKind.Object) m_value.TryGetProperty(key, out value);
                return new JSONNode(value);
            }
        }

        public int AsInt
        {
            get
            {
                if (m_value.ValueKind == JsonValueKind.Number) return (int)m_value.GetDouble();
                int.TryParse((string)this, out int result);
                return result;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            if (node == null || node.m_value.ValueKind == JsonValueKind.Undefined) return null;
            return node.m_value.ValueKind == JsonValueKind.String ? node.m_value.GetString() : node.m_value.GetRawText();
        }

        public override string ToString()
        {
            return m_value.ValueKind == JsonValueKind.Undefined ? "" : m_value.GetRawText();
        }
    }
}
