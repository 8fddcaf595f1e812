using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace TelraTia.JsonUtilities
{
	/// <summary>
	/// Turns JSON text into Hashtable (objects), ArrayList (arrays), double (numbers), bool, string and null, and back.
	/// </summary>
	public class LandanoJson
	{
		#region Public Methods
		/// <summary>
		/// Decodes JSON text; null when the text is empty or not valid JSON.
		/// </summary>
		public static object jsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}

			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Encodes a value (IDictionary, IList, string, bool, number, null; anything else as its string) as JSON text.
		/// </summary>
		/// <param name="prettyPrint">Indents the text on several lines.</param>
		/// <param name="escapeUnicode">Writes every non-ASCII character as a \u escape.</param>
		public static string jsonEncode(object json, bool prettyPrint, bool escapeUnicode)
		{
			JsonWriterOptions options = new JsonWriterOptions
			{
				Indented = prettyPrint,
				Encoder = escapeUnicode ? JavaScriptEncoder.Default : JavaScriptEncoder.UnsafeRelaxedJsonEscaping
			};

			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					WriteValue(writer, json);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
		#endregion

		#region Private Methods
		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Hashtable table = new Hashtable();
					foreach (JsonProperty property in element.EnumerateObject())
					{
						table[property.Name] = ToObject(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		private static void WriteValue(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is string)
			{
				writer.WriteStringValue((string)value);
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					WriteValue(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
				{
					WriteValue(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is float)
			{
				writer.WriteNumberValue((float)value);
			}
			else if (value is double || value is decimal)
			{
				writer.WriteNumberValue(Convert.ToDouble(value));
			}
			else if (value is IConvertible && (value is int || value is long || value is short || value is byte || value is uint || value is ulong || value is ushort || value is sbyte))
			{
				writer.WriteNumberValue(Convert.ToInt64(value));
			}
			else
			{
				writer.WriteStringValue(value.ToString());
			}
		}
		#endregion
	}
}
