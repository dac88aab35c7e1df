// Stand-in for the bought JSONObject asset (absent here): parses and prints JSON for real.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// One JSON value: null, string, number, bool, array or object. An array keeps its elements in
/// <see cref="list"/>; an object keeps its field values in <see cref="list"/>, in the order of its keys.
/// A null reference (such as a missing field) tests false in <c>if (obj)</c>.
/// </summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public List<JSONObject> list = new List<JSONObject>();
	/// <summary>The value of a number, truncated to a whole number when it has a fraction.</summary>
	public long i;

	readonly List<string> keys = new List<string>();	// field names of an object, parallel to list
	double n;		// the value of a number
	bool integral;	// the number was written or given without a fraction, so it prints as i
	string str;
	bool b;

	public JSONObject(Type type)
	{
		this.type = type;
	}

	/// <summary>Parses JSON text. Text that is empty or not valid JSON gives a NULL value.</summary>
	public JSONObject(string json)
	{
		if (string.IsNullOrWhiteSpace(json))
			return;
		JsonDocument doc;
		try { doc = JsonDocument.Parse(json); }
		catch (JsonException) { return; }
		using (doc)
			Read(doc.RootElement);
	}

	public static implicit operator bool(JSONObject o) => o is not null;

	/// <summary>Number of array elements or object fields; 0 for other values.</summary>
	public int Count => list.Count;

	/// <summary>The value of the named field, or null when this is not an object or has no such field.</summary>
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT)
			return null;
		int at = keys.IndexOf(name);
		return at < 0 ? null : list[at];
	}

	// Each GetField(ref ...) sets the value only when the field exists and holds a value of that kind,
	// and says whether it did.

	public bool GetField(ref int value, string name)
	{
		JSONObject field = GetField(name);
		if (field == null || field.type != Type.NUMBER)
			return false;
		value = (int)field.i;
		return true;
	}

	/// <summary>A negative number wraps around, so a uid saved through an int cast reads back the same.</summary>
	public bool GetField(ref uint value, string name)
	{
		JSONObject field = GetField(name);
		if (field == null || field.type != Type.NUMBER)
			return false;
		value = (uint)field.i;
		return true;
	}

	public bool GetField(ref bool value, string name)
	{
		JSONObject field = GetField(name);
		if (field == null || field.type != Type.BOOL)
			return false;
		value = field.b;
		return true;
	}

	/// <summary>A JSON null sets the string to null.</summary>
	public bool GetField(ref string value, string name)
	{
		JSONObject field = GetField(name);
		if (field == null || (field.type != Type.STRING && field.type != Type.NULL))
			return false;
		value = field.str;
		return true;
	}

	// AddField appends a field (a NULL value becomes an empty object first); SetField replaces the
	// value of a field of that name, or appends it.

	public void AddField(string name, long value) => AddField(name, Number(value));
	public void AddField(string name, bool value) => AddField(name, new JSONObject(Type.BOOL) { b = value });
	public void AddField(string name, string value) => AddField(name, Text(value));

	public void AddField(string name, JSONObject value)
	{
		Become(Type.OBJECT);
		keys.Add(name);
		list.Add(value ?? new JSONObject(Type.NULL));
	}

	public void SetField(string name, long value)
	{
		int at = type == Type.OBJECT ? keys.IndexOf(name) : -1;
		if (at < 0)
			AddField(name, value);
		else
			list[at] = Number(value);
	}

	// Add appends an element to an array (a NULL value becomes an empty array first).

	public void Add(long value) => Add(Number(value));

	public void Add(JSONObject value)
	{
		Become(Type.ARRAY);
		list.Add(value ?? new JSONObject(Type.NULL));
	}

	/// <summary>Compact JSON text of this value.</summary>
	public string Print()
	{
		var sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	static JSONObject Number(long value) => new JSONObject(Type.NUMBER) { i = value, n = value, integral = true };

	static JSONObject Text(string value) => new JSONObject(value == null ? Type.NULL : Type.STRING) { str = value };

	void Become(Type container)
	{
		if (type == Type.NULL)
			type = container;
		else if (type != container)
			throw new System.InvalidOperationException("JSONObject of type " + type + " is not an " + container);
	}

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(From(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(From(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				integral = e.TryGetInt64(out i);
				if (integral)
					n = i;
				else
				{
					n = e.GetDouble();
					i = (long)n;
				}
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	static JSONObject From(JsonElement e)
	{
		var o = new JSONObject(Type.NULL);
		o.Read(e);
		return o;
	}

	void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING:
				WriteString(sb, str);
				break;
			case Type.NUMBER:
				if (integral)
					sb.Append(i.ToString(CultureInfo.InvariantCulture));
				else
					sb.Append(double.IsFinite(n) ? n.ToString("R", CultureInfo.InvariantCulture) : "null");
				break;
			case Type.BOOL:
				sb.Append(b ? "true" : "false");
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int at = 0; at < list.Count; at++)
				{
					if (at > 0)
						sb.Append(',');
					list[at].Write(sb);
				}
				sb.Append(']');
				break;
			case Type.OBJECT:
				sb.Append('{');
				for (int at = 0; at < list.Count; at++)
				{
					if (at > 0)
						sb.Append(',');
					WriteString(sb, keys[at]);
					sb.Append(':');
					list[at].Write(sb);
				}
				sb.Append('}');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	static void WriteString(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ')
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}
}
