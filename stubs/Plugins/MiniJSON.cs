// Replaces MiniJSON, the small JSON reader for Unity: decodes with System.Text.Json into the
// Hashtable / ArrayList shapes the game expects.
using System;
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		} catch (Exception) {
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable h = new Hashtable();
			foreach (JsonProperty p in e.EnumerateObject())
				h[p.Name] = Convert(p.Value);
			return h;
		case JsonValueKind.Array:
			ArrayList a = new ArrayList();
			foreach (JsonElement item in e.EnumerateArray())
				a.Add(Convert(item));
			return a;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
