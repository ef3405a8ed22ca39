// Stand-ins for three JSON assets: SimpleJSON (JSON.Parse, JSONNode), JSONObject and MiniJSON
// (Json.Serialize), with the members the game calls, parsing for real on System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;
		internal JSONNode(JsonElement element, bool exists) { this.element = element; this.exists = exists; }

		public JSONNode this[string key]
		{
			get { return exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? new JSONNode(e, true) : new JSONNode(default, false); }
		}
		string Value
		{
			get
			{
				if (!exists) return null;
				switch (element.ValueKind)
				{
					case JsonValueKind.String: return element.GetString();
					case JsonValueKind.Null: return null;
					case JsonValueKind.Object:
					case JsonValueKind.Array: return element.GetRawText();
					default: return element.GetRawText();
				}
			}
		}
		public int AsInt { get { double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d); return (int)d; } }
		public float AsFloat { get { float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f); return f; } }
		public static implicit operator string(JSONNode node) { return node?.Value; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				return new JSONNode(doc.RootElement.Clone(), true);
		}
	}
}

public class JSONObject
{
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;

	public JSONObject(string text) : this(text, true) { }
	public JSONObject(string text, bool strict)
	{
		using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = !strict, CommentHandling = strict ? JsonCommentHandling.Disallow : JsonCommentHandling.Skip }))
			Read(doc.RootElement);
	}
	JSONObject(JsonElement e) { Read(e); }

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JsonValueKind.Array:
				foreach (JsonElement i in e.EnumerateArray()) list.Add(new JSONObject(i));
				break;
			// Numbers, booleans and null keep no value here (str stays null, no children), while
			// JSONObject keeps them.
			case JsonValueKind.String: str = e.GetString(); break;
		}
	}

	public int Count { get { return list.Count; } }
	public JSONObject this[int index] { get { return list[index]; } }
	public JSONObject GetField(string name) { int i = keys.IndexOf(name); return i < 0 ? null : list[i]; }
}

namespace MiniJSON
{
	public static class Json
	{
		public static string Serialize(object value) { return JsonSerializer.Serialize(value); }
	}
}
