// Stand-in for the SimpleJson library that DictSO calls: parsing and writing are handed on to the
// framework's System.Text.Json. Objects come back as JsonObject, arrays as JsonArray, numbers as
// long or double, booleans as bool; ToString() of a JsonObject or JsonArray gives its JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            // T is only cast to, so it must be the parsed type, such as JsonObject. SimpleJson's
            // own DeserializeObject<T> also maps JSON onto other classes, but here that cast
            // throws.
            return (T)Read(doc.RootElement);
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Read(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(Read(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string SerializeObject(object value)
        {
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(writer, value);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case long l: w.WriteNumberValue(l); break;
                case int i: w.WriteNumberValue(i); break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry kv in dict)
                    {
                        w.WritePropertyName(kv.Key.ToString());
                        Write(w, kv.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    // Any other type throws here, whereas SimpleJson's own SerializeObject writes
                    // other objects through their public members by way of its serializer
                    // strategy.
                    throw new NotSupportedException("SimpleJson cannot write a " + value.GetType().Name);
            }
        }
    }
}
