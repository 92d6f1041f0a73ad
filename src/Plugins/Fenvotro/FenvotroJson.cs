using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

// JSON writer (save blobs) and reader (save blobs and server answers).
// The writer keeps every value as text, so what is saved loads back exactly; the reader takes text or JSON values.
// A list is written with createListBegan/createListData/createListNext and stored as the text getCreateList gives;
// getListCount selects a list (a JSON array, or text holding one) and the getList* getters read from it.
public class FenvotroJson
{
	private static readonly FenvotroJson _instance = new FenvotroJson();
	public static FenvotroJson Instance { get { return _instance; } }

	private JsonObject _create;
	private string _createData;
	private JsonArray _createList;
	private JsonObject _createItem;

	private JsonNode _root;
	private JsonArray _list;

	#region writer

	public void createBegan() { _create = new JsonObject(); }
	public void createEnded() { _createData = _create.ToJsonString(); }
	public string getCreateData() { return _createData; }

	public void createData(string key, string value) { _create[key] = value; }
	public void createData(string key, int value) { _create[key] = value.ToString(CultureInfo.InvariantCulture); }
	public void createData(string key, long value) { _create[key] = value.ToString(CultureInfo.InvariantCulture); }
	public void createData(string key, double value) { _create[key] = value.ToString("R", CultureInfo.InvariantCulture); }

	public void createListBegan()
	{
		_createList = new JsonArray();
		_createItem = new JsonObject();
	}

	public void createListNext()
	{
		_createList.Add(_createItem);
		_createItem = new JsonObject();
	}

	public string getCreateList() { return _createList.ToJsonString(); }

	public void createListData(string key, string value) { _createItem[key] = value; }
	public void createListData(string key, int value) { _createItem[key] = value.ToString(CultureInfo.InvariantCulture); }
	public void createListData(string key, double value) { _createItem[key] = value.ToString("R", CultureInfo.InvariantCulture); }

	#endregion

	#region reader

	public bool IsJsonData(string json)
	{
		_root = null;
		_list = null;
		if (string.IsNullOrEmpty(json))
			return false;
		try
		{
			_root = JsonNode.Parse(json);
		}
		catch (JsonException)
		{
			return false;
		}
		return _root is JsonObject;
	}

	public string getStr(string key) { return Text(Get(_root, key)); }
	public int getInt(string key) { return ToInt(getStr(key)); }
	public long getLong(string key) { return ToLong(getStr(key)); }
	public double getDouble(string key) { return ToDouble(getStr(key)); }
	public bool getBool(string key) { return ToBool(getStr(key)); }

	public int getListCount(string key)
	{
		JsonNode node = Get(_root, key);
		if (node is JsonValue)
			node = JsonNode.Parse(Text(node));
		_list = node as JsonArray;
		return _list == null ? 0 : _list.Count;
	}

	public string getListStr(string key, int index) { return Text(Get(_list[index], key)); }
	public int getListInt(string key, int index) { return ToInt(getListStr(key, index)); }
	public long getListLong(string key, int index) { return ToLong(getListStr(key, index)); }

	private static JsonNode Get(JsonNode node, string key)
	{
		JsonObject obj = node as JsonObject;
		JsonNode value;
		return obj != null && obj.TryGetPropertyValue(key, out value) ? value : null;
	}

	// A missing key or a null reads as null; a JSON number or bool as its text.
	private static string Text(JsonNode node)
	{
		if (node == null)
			return null;
		if (node.GetValueKind() == JsonValueKind.String)
			return node.GetValue<string>();
		return node.ToJsonString();
	}

	private static int ToInt(string text)
	{
		int n;
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : (int)ToDouble(text);
	}

	private static long ToLong(string text)
	{
		long n;
		return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : (long)ToDouble(text);
	}

	private static double ToDouble(string text)
	{
		double d;
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
	}

	private static bool ToBool(string text)
	{
		return text == "true" || text == "True" || ToDouble(text) != 0;
	}

	#endregion
}
