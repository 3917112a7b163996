// Stand-in for the SimpleJSON library: a small JSON tree (JSONNode, JSONData, JSONClass, JSONArray)
// with the members the game and the SIS stand-in use; JSON.Parse hands the text on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		// A missing key or index reads as a node with Value "", AsInt 0 and ToString() "".
		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public void Add(JSONNode aItem)
		{
			Add(null, aItem);
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual int AsInt
		{
			get
			{
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual float AsFloat
		{
			get
			{
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
			set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
		}

		public virtual bool AsBool
		{
			get
			{
				bool v;
				if (bool.TryParse(Value, out v))
					return v;
				// A value that is not "true" or "false" counts as true when it is not empty, but
				// unlike SimpleJSON, which makes "0" true, this stub makes "0" false.
				return !string.IsNullOrEmpty(Value) && Value != "0";
			}
			set { Value = value ? "true" : "false"; }
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public override string ToString()
		{
			return "";
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			// In SimpleJSON, a node read from a missing key compares equal to null, so this gives
			// null for it. This stub has no such comparison, so a missing key gives "" here and is
			// never equal to null.
			return d == null ? null : d.Value;
		}
	}

	// A plain value: text, number or bool. Numbers and bools are written without quotes.
	public class JSONData : JSONNode
	{
		private string m_Data;
		private bool m_IsText;

		public JSONData(string aData)
		{
			m_Data = aData;
			m_IsText = true;
		}

		public JSONData(int aData)
		{
			m_Data = aData.ToString(CultureInfo.InvariantCulture);
		}

		public JSONData(float aData)
		{
			m_Data = aData.ToString("R", CultureInfo.InvariantCulture);
		}

		public JSONData(double aData)
		{
			m_Data = aData.ToString("R", CultureInfo.InvariantCulture);
		}

		public JSONData(bool aData)
		{
			m_Data = aData ? "true" : "false";
		}

		internal JSONData(string aData, bool aIsText)
		{
			m_Data = aData;
			m_IsText = aIsText;
		}

		public override string Value
		{
			get { return m_Data; }
			set
			{
				m_Data = value;
				m_IsText = true;
			}
		}

		public override int AsInt
		{
			get { return base.AsInt; }
			set
			{
				m_Data = value.ToString(CultureInfo.InvariantCulture);
				m_IsText = false;
			}
		}

		public override float AsFloat
		{
			get { return base.AsFloat; }
			set
			{
				m_Data = value.ToString("R", CultureInfo.InvariantCulture);
				m_IsText = false;
			}
		}

		public override bool AsBool
		{
			get { return base.AsBool; }
			set
			{
				m_Data = value ? "true" : "false";
				m_IsText = false;
			}
		}

		public override string ToString()
		{
			if (m_IsText || m_Data == null)
				return JsonConvert.ToString(m_Data);
			return m_Data;
		}
	}

	// An object: keys in the order they were added.
	public class JSONClass : JSONNode
	{
		private List<string> m_Keys = new List<string>();
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				if (aKey != null && m_Dict.TryGetValue(aKey, out n))
					return n;
				return new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_Keys.Count)
					return new JSONLazyCreator(this, null);
				return m_Dict[m_Keys[aIndex]];
			}
			set
			{
				if (aIndex >= 0 && aIndex < m_Keys.Count)
					m_Dict[m_Keys[aIndex]] = value;
			}
		}

		public override int Count
		{
			get { return m_Keys.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (aKey == null)
				aKey = System.Guid.NewGuid().ToString();
			if (!m_Dict.ContainsKey(aKey))
				m_Keys.Add(aKey);
			m_Dict[aKey] = aItem;
		}

		public override JSONNode Remove(string aKey)
		{
			JSONNode n;
			if (aKey == null || !m_Dict.TryGetValue(aKey, out n))
				return null;
			m_Dict.Remove(aKey);
			m_Keys.Remove(aKey);
			return n;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < m_Keys.Count; i++)
			{
				if (i > 0)
					sb.Append(",");
				JSONNode n = m_Dict[m_Keys[i]];
				sb.Append(JsonConvert.ToString(m_Keys[i])).Append(":").Append(n == null ? "null" : n.ToString());
			}
			return sb.Append("}").ToString();
		}
	}

	public class JSONArray : JSONNode
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this, null);
				return m_List[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, null); }
			set { m_List.Add(value); }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
					sb.Append(",");
				sb.Append(m_List[i] == null ? "null" : m_List[i].ToString());
			}
			return sb.Append("]").ToString();
		}
	}

	// What a missing key reads as. Giving it a value puts the value under that key in the parent.
	internal class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Parent;
		private string m_Key;

		public JSONLazyCreator(JSONNode aParent, string aKey)
		{
			m_Parent = aParent;
			m_Key = aKey;
		}

		private void Set(JSONNode aVal)
		{
			if (m_Parent != null && m_Key != null)
				m_Parent.Add(m_Key, aVal);
			m_Parent = null;
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass c = new JSONClass();
				c.Add(aKey, value);
				Set(c);
			}
		}

		public override string Value
		{
			get { return ""; }
			set { Set(new JSONData(value)); }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass c = new JSONClass();
			c.Add(aKey, aItem);
			Set(c);
		}

		public override int AsInt
		{
			get { return 0; }
			set { Set(new JSONData(value)); }
		}

		public override float AsFloat
		{
			get { return 0f; }
			set { Set(new JSONData(value)); }
		}

		public override bool AsBool
		{
			get { return false; }
			set { Set(new JSONData(value)); }
		}
	}

	public static class JSON
	{
		// Empty text gives null, as SimpleJSON does; text that is not JSON throws.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.DateParseHandling = DateParseHandling.None;
			return FromToken(JsonConvert.DeserializeObject<JToken>(aJSON, settings));
		}

		private static JSONNode FromToken(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object:
					JSONClass c = new JSONClass();
					foreach (JProperty p in ((JObject)t).Properties())
						c.Add(p.Name, FromToken(p.Value));
					return c;
				case JTokenType.Array:
					JSONArray a = new JSONArray();
					foreach (JToken item in (JArray)t)
						a.Add(FromToken(item));
					return a;
				case JTokenType.Integer:
				case JTokenType.Float:
					return new JSONData(((JValue)t).ToString(CultureInfo.InvariantCulture), false);
				case JTokenType.Boolean:
					return new JSONData((bool)t);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return new JSONData("null", false);
				default:
					return new JSONData((string)t);
			}
		}
	}
}
