/*
 * Deserialize parses with System.Text.Json and rebuilds the tree from plain dictionaries, lists,
 * strings, longs, doubles and bools. Null or empty input and malformed JSON both return null.
 * Serialize hands the object to JsonSerializer with its default options.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace GALMETOR.MiniJSON
{
	/// <summary>MiniJSON-style JSON: objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, integers as long, other numbers as double; null for text that is not JSON.</summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		public static string Serialize(object obj) => JsonSerializer.Serialize(obj);

		private static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					// If a property name repeats, the later value overwrites the earlier one.
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					// For example, 42 becomes long 42, while 42.0 and 1e3 become doubles. An
					// integer too large for long also becomes a double.
					if (e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out long l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				// A JSON null becomes null.
				default: return null;
			}
		}
	}
}
