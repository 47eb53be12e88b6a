// Stand-in for LitJson: JSON read into JsonData and written by JsonWriter; parsing and escaping are handed on to System.Text.Json.
using System.Text;
using System.Text.Json;

namespace LitJson {
    public class JsonData {
        private readonly JsonElement m_element;

        internal JsonData(JsonElement p_element) { m_element = p_element; }

        public int Count => m_element.GetArrayLength();
        public JsonData this[int p_index] => new(m_element[p_index]);
        public JsonData this[string p_name] => new(m_element.GetProperty(p_name));

        public override string ToString() => m_element.ValueKind == JsonValueKind.String ? m_element.GetString() : m_element.GetRawText();
    }

    public static class JsonMapper {
        public static JsonData ToObject(string p_json) => new(JsonSerializer.Deserialize<JsonElement>(p_json));
    }

    public class JsonWriter {
        private readonly StringBuilder m_builder;

        public JsonWriter(StringBuilder p_builder) { m_builder = p_builder; }

        public void WriteArrayStart() => Put("[");
        public void WriteArrayEnd() => m_builder.Append(']');
        public void WriteObjectStart() => Put("{");
        public void WriteObjectEnd() => m_builder.Append('}');
        public void WritePropertyName(string p_name) => Put(JsonSerializer.Serialize(p_name) + ":");
        public void Write(string p_value) => Put(JsonSerializer.Serialize(p_value));

        private void Put(string p_text) {
            if (m_builder.Length > 0 && "[{:".IndexOf(m_builder[^1]) < 0) m_builder.Append(',');
            m_builder.Append(p_text);
        }
    }
}
