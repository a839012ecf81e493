// Stand-in for the GameSparks SDK's GSData / GSRequestData (not the vendor SDK): a JSON object read and written with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameSparks.Core
{
	/// <summary>
	/// One JSON object. Values are held as the JSON gives them: string, long or double, bool, null,
	/// a nested object (IDictionary&lt;string, object&gt;) or a list (List&lt;object&gt;). Typed getters
	/// return null when the key is absent or holds another kind of value.
	/// </summary>
	public class GSData
	{
		static readonly JsonSerializerOptions _writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		protected readonly IDictionary<string, object> data;

		public GSData() : this(new Dictionary<string, object>())
		{
		}

		public GSData(IDictionary<string, object> data)
		{
			this.data = data;
		}

		public IDictionary<string, object> BaseData
		{
			get { return data; }
		}

		public string JSON
		{
			get { return JsonSerializer.Serialize(data, _writeOptions); }
		}

		public bool ContainsKey(string name)
		{
			return data.ContainsKey(name);
		}

		public string GetString(string name)
		{
			return Get(name) as string;
		}

		public int? GetInt(string name)
		{
			object value = Get(name);
			return value is long || value is double ? Convert.ToInt32(value) : (int?)null;
		}

		public long? GetNumber(string name)
		{
			object value = Get(name);
			return value is long || value is double ? Convert.ToInt64(value) : (long?)null;
		}

		public bool? GetBoolean(string name)
		{
			object value = Get(name);
			return value is bool ? (bool)value : (bool?)null;
		}

		public GSData GetGSData(string name)
		{
			IDictionary<string, object> value = Get(name) as IDictionary<string, object>;
			return value == null ? null : new GSData(value);
		}

		public List<GSData> GetGSDataList(string name)
		{
			List<object> value = Get(name) as List<object>;
			if (value == null)
			{
				return null;
			}
			List<GSData> list = new List<GSData>();
			foreach (object item in value)
			{
				IDictionary<string, object> dictionary = item as IDictionary<string, object>;
				list.Add(dictionary == null ? null : new GSData(dictionary));
			}
			return list;
		}

		object Get(string name)
		{
			object value;
			return name != null && data.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>Reads a JSON text; null when its top level is not an object.</summary>
		internal static GSData Parse(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				IDictionary<string, object> value = Read(document.RootElement) as IDictionary<string, object>;
				return value == null ? null : new GSData(value);
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						dictionary[property.Name] = Read(property.Value);
					}
					return dictionary;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(Read(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}

	/// <summary>The body of a request (or an attribute of one) as it is built by the setters.</summary>
	public class GSRequestData : GSData
	{
		public GSRequestData AddString(string name, string value)
		{
			data[name] = value;
			return this;
		}

		public GSRequestData AddNumber(string name, long value)
		{
			data[name] = value;
			return this;
		}

		public GSRequestData AddBoolean(string name, bool value)
		{
			data[name] = value;
			return this;
		}

		public GSRequestData AddObject(string name, GSData value)
		{
			data[name] = value == null ? null : value.BaseData;
			return this;
		}

		public GSRequestData AddStringList(string name, List<string> value)
		{
			data[name] = value == null ? null : new List<object>(value);
			return this;
		}
	}
}
