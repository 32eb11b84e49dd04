using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Reads the rank server's answers: a JSON list of flat objects (or one object). GetData gives a
/// value as a string, or null when the element has no such key.
/// </summary>
public class NGJson {

	List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();

	public NGJson(string text)
	{
		using (JsonDocument doc = JsonDocument.Parse(text))
		{
			JsonElement root = doc.RootElement;
			if (root.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement e in root.EnumerateArray())
					Add(e);
			}
			else
			{
				Add(root);
			}
		}
	}

	void Add(JsonElement e)
	{
		Dictionary<string, string> item = new Dictionary<string, string>();
		if (e.ValueKind == JsonValueKind.Object)
		{
			foreach (JsonProperty p in e.EnumerateObject())
				item[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
		}
		items.Add(item);
	}

	public int GetCount()
	{
		return items.Count;
	}

	public string GetData(int index, string key)
	{
		string value;
		items[index].TryGetValue(key, out value);
		return value;
	}
}
