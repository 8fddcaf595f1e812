using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace TelraTia.JsonUtilities
{
	/// <summary>
	/// A JSON object held as a Hashtable, with typed reads of its top-level values that fall back on a default.
	/// </summary>
	public class JSONFile : ScriptableObject
	{
		#region Fields
		private Hashtable m_Values = new Hashtable();
		#endregion

		#region Properties
		/// <summary>
		/// The top-level values of the file.
		/// </summary>
		public Hashtable Values
		{
			get { return m_Values; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Replaces the values with those of the JSON text; text that is not a JSON object leaves the file empty.
		/// </summary>
		public void ParseFromString(string json)
		{
			m_Values = LandanoJson.jsonDecode(json) as Hashtable ?? new Hashtable();
		}

		/// <summary>
		/// The values as JSON text.
		/// </summary>
		public string ToJson(bool prettyPrint)
		{
			return LandanoJson.jsonEncode(m_Values, prettyPrint, false);
		}

		public object GetObjectValue(string key, object defaultValue = null)
		{
			object value = m_Values[key];
			return value ?? defaultValue;
		}

		public string GetStringValue(string key, string defaultValue = "")
		{
			object value = m_Values[key];
			return (value == null || value.ToString() == string.Empty) ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public int GetIntValue(string key, int defaultValue = 0)
		{
			double result;
			return TryGetNumber(key, out result) ? (int)result : defaultValue;
		}

		public float GetFloatValue(string key, float defaultValue = 0f)
		{
			double result;
			return TryGetNumber(key, out result) ? (float)result : defaultValue;
		}

		public bool GetBoolValue(string key, bool defaultValue = false)
		{
			object value = m_Values[key];
			bool result;
			if (value is bool)
			{
				return (bool)value;
			}
			return (value != null && bool.TryParse(value.ToString(), out result)) ? result : defaultValue;
		}
		#endregion

		#region Private Methods
		private bool TryGetNumber(string key, out double result)
		{
			object value = m_Values[key];
			result = 0;
			if (value is double)
			{
				result = (double)value;
				return true;
			}
			return value != null && double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		}
		#endregion
	}
}
