// Stand-in for the JSONObject library: reads a reply with System.Text.Json; only the members src/ calls.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement element;

	/// <summary>Text that is not JSON gives an object with no fields.</summary>
	public JSONObject(string text)
	{
		try { element = JsonDocument.Parse(text).RootElement; }
		catch (JsonException) { }
	}

	JSONObject(JsonElement element) { this.element = element; }

	/// <summary>The field of that name, or null when there is none.</summary>
	public JSONObject GetField(string name)
	{
		JsonElement value;
		return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value) ? new JSONObject(value) : null;
	}

	public bool b { get { return element.ValueKind == JsonValueKind.True; } }
	public float n { get { return element.ValueKind == JsonValueKind.Number ? element.GetSingle() : 0; } }
	public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; } }

	public List<JSONObject> list
	{
		get
		{
			List<JSONObject> items = new List<JSONObject>();
			if (element.ValueKind == JsonValueKind.Array)
				foreach (JsonElement item in element.EnumerateArray()) items.Add(new JSONObject(item));
			return items;
		}
	}
}
