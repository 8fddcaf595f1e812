using System.Collections.Generic;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Queries on the parameter dictionaries that views and flow actions hand on.
	/// </summary>
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Whether the dictionary holds the key with a value equal to the given one; false for a null dictionary.
		/// </summary>
		public static bool ValueEquals<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, object value)
		{
			TValue found;
			return dictionary != null && dictionary.TryGetValue(key, out found) && object.Equals(found, value);
		}
	}
}
