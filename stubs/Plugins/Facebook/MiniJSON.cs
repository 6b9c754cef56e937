// Stands in for Facebook.MiniJSON (the JSON reader/writer shipped with the Facebook SDK), over System.Text.Json:
// objects as Dictionary<string, object>, arrays as List<object>, integers as long, other numbers as double.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>The value the JSON text holds; null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using var document = JsonDocument.Parse(json);
				return Read(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Array: return element.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String: return element.GetString();
				case JsonValueKind.Number: return element.TryGetInt64(out long integer) ? integer : element.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj) => Write(obj)?.ToJsonString() ?? "null";

		static JsonNode Write(object value)
		{
			switch (value)
			{
				case null: return null;
				case string text: return JsonValue.Create(text);
				case bool flag: return JsonValue.Create(flag);
				case char letter: return JsonValue.Create(letter.ToString());
				case IDictionary dictionary:
					var node = new JsonObject();
					foreach (DictionaryEntry entry in dictionary) node[entry.Key.ToString()] = Write(entry.Value);
					return node;
				case IEnumerable list:
					var array = new JsonArray();
					foreach (var item in list) array.Add(Write(item));
					return array;
				default:
					return value.GetType().IsPrimitive || value.GetType().IsEnum || value is decimal
						? JsonSerializer.SerializeToNode(value, value.GetType())
						: JsonValue.Create(value.ToString());
			}
		}
	}
}
