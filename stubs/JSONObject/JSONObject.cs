// Stand-in for the JSONObject asset: the parsed-tree API the leaderboard code reads, parsing done by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

/// <summary>One JSON value: a string's text in str, a number in n, array items or object values in list.</summary>
public class JSONObject
{
	public string str;
	public float n;
	public List<JSONObject> list = new List<JSONObject>();
	readonly List<string> keys = new List<string>();

	/// <summary>Text that is not JSON gives an empty value with no fields.</summary>
	public JSONObject(string json)
	{
		try {
			using JsonDocument doc = JsonDocument.Parse(json);
			read(doc.RootElement);
		} catch (JsonException) {
		}
	}

	JSONObject(JsonElement e)
	{
		read(e);
	}

	void read(JsonElement e)
	{
		switch (e.ValueKind) {
			case JsonValueKind.String:
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				n = e.GetSingle();
				break;
			case JsonValueKind.Array:
				foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.Object:
				foreach (JsonProperty p in e.EnumerateObject()) {
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
		}
	}

	public bool HasField(string name) => keys.Contains(name);

	/// <summary>The first field of that name, or null.</summary>
	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}
}
