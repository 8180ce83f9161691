// Stand-in for the MiniJSON single-file JSON helper, in the namespace the game's files name.
// Parsing and writing are handed to System.Text.Json; values map as MiniJSON maps them: objects
// to Dictionary<string, object>, arrays to List<object>, whole numbers to long, other numbers to
// double, and true/false/null/strings as themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace RoboCraft.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// The parsed value, or null when the text is null or not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, obj);
                }
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        table[property.Name] = Convert(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(Convert(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    if (element.TryGetInt64(out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string || value is char || value is Enum)
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (value is bool flag)
            {
                writer.WriteBooleanValue(flag);
            }
            else if (value is IDictionary table)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in table)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable list)
            {
                writer.WriteStartArray();
                foreach (object item in list)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value is float || value is double || value is decimal)
            {
                writer.WriteNumberValue(System.Convert.ToDouble(value));
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            {
                writer.WriteNumberValue(System.Convert.ToInt64(value));
            }
            else if (value is ulong big)
            {
                writer.WriteNumberValue(big);
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
