/*
 * Wraps a System.Text.Json JsonObject. The create methods parse text from disk, from Unity
 * resources or from a string, add writes values under keys, and the getters turn a value into text
 * before parsing it. Because of that route, a number or boolean reads the same whether the JSON
 * holds it as a literal or as a quoted string. Array and getObject hand out serializers over the
 * same nodes, so writes through them change this object.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using ni.utils.json;
using ni.utils.str;
using UnityEngine;

namespace ni.serialization
{
	/// <summary>
	/// Reads and writes one JSON object. Getters give their default for a missing key.
	/// </summary>
	public class JsonSerializer
	{
		/// <summary>
		/// A JSON array of objects.
		/// </summary>
		public class Array
		{
			private readonly JsonArray myArray;

			public Array(JsonArray array)
			{
				myArray = array;
			}

			public void addItem(JsonSerializer item)
			{
				myArray.Add(item.myObject);
			}

			public JsonSerializer getItem(int index)
			{
				// An item that is not an object yields a serializer over a new, detached empty
				// object, so its getters return their defaults.
				return new JsonSerializer(myArray[index] as JsonObject);
			}

			public int size()
			{
				return myArray.Count;
			}
		}

		/// <summary>
		/// Trailing commas and comments in the text are accepted instead of failing the parse.
		/// </summary>
		private static readonly JsonDocumentOptions myOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		private readonly JsonObject myObject;

		public JsonSerializer() : this(new JsonObject())
		{
		}

		private JsonSerializer(JsonObject obj)
		{
			myObject = obj ?? new JsonObject();
		}

		/// <summary>
		/// Loads a JSON file by its path on disk; null when it is missing or unreadable.
		/// </summary>
		public static JsonSerializer create(string path, bool flag)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			return createFromString(File.ReadAllText(path));
		}

		/// <summary>
		/// Loads a JSON text asset from the resources; null when there is none.
		/// </summary>
		public static JsonSerializer createFromTextFile(Str resPath, bool flag = false)
		{
			TextAsset asset = Resources.Load<TextAsset>(resPath.String);
			if (asset == null)
			{
				return null;
			}
			return createFromString(asset.text);
		}

		/// <summary>
		/// Null when the text is not a JSON object.
		/// </summary>
		public static JsonSerializer createFromString(string text)
		{
			try
			{
				// Valid JSON whose root is an array or a plain value also returns null, the same
				// as malformed text.
				JsonObject obj = JsonNode.Parse(text, null, myOptions) as JsonObject;
				return obj == null ? null : new JsonSerializer(obj);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public override string ToString()
		{
			return myObject.ToJsonString();
		}

		public bool hasKey(string key)
		{
			return myObject.ContainsKey(key);
		}

		public void remove(string key)
		{
			myObject.Remove(key);
		}

		public void add(string key, Str value)
		{
			myObject[key] = value == null ? null : value.String;
		}

		public void add(string key, string value)
		{
			myObject[key] = value;
		}

		public void add(string key, bool value)
		{
			myObject[key] = value;
		}

		public void add(string key, int value)
		{
			myObject[key] = value;
		}

		public void add(string key, float value)
		{
			myObject[key] = value;
		}

		public void add(string key, JsonSerializer value)
		{
			// Stores this node itself, not a copy; System.Text.Json throws if a node that already
			// has a parent is added again.
			myObject[key] = value.myObject;
		}

		public Array addArray(string key, object arg2)
		{
			JsonArray array = new JsonArray();
			myObject[key] = array;
			return new Array(array);
		}

		public JSONNode getJSONNode(string key)
		{
			JsonNode node;
			if (!myObject.TryGetPropertyValue(key, out node))
			{
				return null;
			}
			return new JSONNode(getText(node));
		}

		public Array getArray(string key)
		{
			// A missing key or a value of another kind gives null, which callers test before
			// looping.
			JsonArray array = myObject[key] as JsonArray;
			return array == null ? null : new Array(array);
		}

		public JsonSerializer getObject(string key)
		{
			JsonObject obj = myObject[key] as JsonObject;
			return obj == null ? null : new JsonSerializer(obj);
		}

		public string getString(string key, string def = null)
		{
			JsonNode node;
			// A key that is present with a JSON null also falls back to the default.
			if (!myObject.TryGetPropertyValue(key, out node) || node == null)
			{
				return def;
			}
			return getText(node);
		}

		public Str getStr(string key)
		{
			return Str.create(getString(key));
		}

		public bool getBool(string key, bool def = false)
		{
			string text = getString(key);
			bool res;
			// bool.TryParse ignores letter case, so true and "TRUE" both read as true, while "1"
			// gives the default.
			return text != null && bool.TryParse(text, out res) ? res : def;
		}

		public int getInt(string key, int def = 0)
		{
			double res;
			// The cast truncates toward zero: 2.9 reads as 2 and -2.9 as -2.
			return getNumber(key, out res) ? (int)res : def;
		}

		public float getFloat(string key, float def = 0)
		{
			double res;
			return getNumber(key, out res) ? (float)res : def;
		}

		private bool getNumber(string key, out double result)
		{
			string text = getString(key);
			result = 0;
			// The invariant culture keeps the dot as the decimal separator on any device locale.
			return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		}

		private static string getText(JsonNode node)
		{
			if (!(node is JsonValue))
			{
				return null;
			}
			JsonValueKind kind = node.GetValueKind();
			if (kind == JsonValueKind.String)
			{
				return node.GetValue<string>();
			}
			// Other literals return their JSON text, so 3.5 gives "3.5" and true gives "true";
			// objects and arrays give null.
			return kind == JsonValueKind.Null ? null : node.ToJsonString();
		}
	}
}
