// Stand-in for the MiniJSON reader bundled with the Facebook SDK: hands on to System.Text.Json and returns the same plain object shapes.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string, object>, arrays List<object>, integers long, other
		// numbers double; null, empty or malformed input gives null.
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json)) {
				return null;
			}
			try {
				using (JsonDocument document = JsonDocument.Parse(json)) {
					return Convert(document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		private static object Convert(JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject()) {
					dictionary[property.Name] = Convert(property.Value);
				}
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(Convert(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long integer;
				if (element.TryGetInt64(out integer)) {
					return integer;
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
	}
}
