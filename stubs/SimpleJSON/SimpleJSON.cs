// Stand-in for SimpleJSON (JSON.Parse and the JSONNode accessors the game reads); parsing is handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(JsonNode.Parse(aJSON));
		}
	}

	// One node of the parsed tree; a missing key or index gives a node with no value (SimpleJSON's lazy node).
	public class JSONNode
	{
		private readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string aKey]
		{
			get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null); }
		}

		public JSONNode this[int aIndex]
		{
			get { return new JSONNode(node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); }
		}

		public int Count
		{
			get { return node is JsonObject o ? o.Count : node is JsonArray a ? a.Count : 0; }
		}

		// The value as text: a string as it is, a number or bool as written, "" for an object, array or missing node.
		public string Value
		{
			get
			{
				// Unlike SimpleJSON, a JSON null reads "" (not "null") and a number keeps its
				// written text.
				if (node is JsonValue v)
					return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
				return "";
			}
		}

		// Numbers written as strings are read too, as SimpleJSON does; anything else reads 0.
		public double AsDouble
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0.0; }
		}

		public int AsInt
		{
			get { return (int)AsDouble; }
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null || d.node == null ? null : d.Value;
		}

		public override string ToString()
		{
			return node == null ? "" : node.ToJsonString();
		}
	}
}
