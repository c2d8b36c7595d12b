// Stand-in for the SimpleJSON parser (JSON.Parse, JSONNode indexer, Value, AsInt, string cast), handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonElement mElement;
		private readonly bool mExists;

		private JSONNode(JsonElement element, bool exists)
		{
			mElement = element;
			mExists = exists;
		}

		// Like SimpleJSON: text that is not an object or an array gives null.
		public static JSONNode Parse(string text)
		{
			if (text == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text))
				{
					JsonValueKind kind = doc.RootElement.ValueKind;
					if (kind != JsonValueKind.Object && kind != JsonValueKind.Array)
						return null;
					return new JSONNode(doc.RootElement.Clone(), true);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				if (mExists && mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(key, out child))
					return new JSONNode(child, true);
				// A missing key gives a node whose string cast is empty here, whereas SimpleJSON
				// returns a lazy node that equals null, so its string cast gives null.
				return new JSONNode(default(JsonElement), false);
			}
		}

		public string Value
		{
			get
			{
				if (!mExists)
					return string.Empty;
				switch (mElement.ValueKind)
				{
					case JsonValueKind.String: return mElement.GetString();
					case JsonValueKind.Null: return string.Empty;
					default: return mElement.GetRawText();
				}
			}
		}

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.Value;
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return JSONNode.Parse(text);
		}
	}
}
