// Stand-in for MiniJSON (Json.Deserialize / Json.Serialize), handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON {
    public static class Json {
        // JSON文字列 -> Dictionary<string, object> / List<object> / string / long / double / bool / null
        // JSONでない文字列はnull
        public static object Deserialize(string json) {
            if (string.IsNullOrEmpty(json)) return null;
            try {
                using (JsonDocument doc = JsonDocument.Parse(json)) {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException) {
                return null;
            }
        }

        static object ToObject(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // 引用符は \" のまま、日本語もそのまま出す
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Serialize(object obj) {
            return JsonSerializer.Serialize(obj, options);
        }
    }
}
