// Stand-in for LitJson; System.Text.Json parses and escapes.
using System.Text;
using System.Text.Json;

namespace LitJson;

public class JsonData(JsonElement p_element) {
    public int Count => p_element.GetArrayLength();
    public JsonData this[int p_index] => new(p_element[p_index]);
    public JsonData this[string p_name] => new(p_element.GetProperty(p_name));

    /// <summary>
    /// Arrays and objects give raw JSON and booleans lowercase here, unlike LitJson, which gives
    /// placeholder text and True or False.
    /// </summary>
    public override string ToString() => p_element.ValueKind == JsonValueKind.String ? p_element.GetString() : p_element.GetRawText();
}

public static class JsonMapper {
    public static JsonData ToObject(string p_json) => new(JsonSerializer.Deserialize<JsonElement>(p_json));
}

public class JsonWriter(StringBuilder p_builder) {
    public void WriteArrayStart() => Put("[");
    public void WriteArrayEnd() => p_builder.Append(']');
    public void WriteObjectStart() => Put("{");
    public void WriteObjectEnd() => p_builder.Append('}');
    public void WritePropertyName(string p_name) => Put(JsonSerializer.Serialize(p_name) + ":");
    public void Write(string p_value) => Put(JsonSerializer.Serialize(p_value));

    private void Put(string p_text) {
        if (p_builder.Length > 0 && "[{:".IndexOf(p_builder[^1]) < 0) p_builder.Append(',');
        p_builder.Append(p_text);
    }
}
