/*
 * Parses the text with JsonDocument, and Read copies every value out recursively before the using
 * block disposes the document; invalid text makes Parse throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace rentator.dev
{
    /// <summary>
    /// Reads JSON into plain objects: Dictionary&lt;string, object&gt; for objects, List&lt;object&gt;
    /// for arrays, string, long or double, bool and null.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Read(doc.RootElement);
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                // Duplicate keys make ToDictionary throw.
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String: return e.GetString();
                // Whole numbers that fit a long stay long, so 3 gives 3L; 3.5 or 1e30 give a
                // double.
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
