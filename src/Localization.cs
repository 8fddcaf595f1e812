using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Localisation settings that come from the data server.
/// </summary>
public class Localization
{
	/// <summary>
	/// The localisation module's configuration file.
	/// </summary>
	public class LocalizationConfig
	{
		/// <summary>
		/// The strings that replace the bundled ones, keyed "KEY" or "LANGUAGE_KEY".
		/// </summary>
		public struct Entry
		{
			private const string OVERWRITES_KEY = "LocalizationOverwrites";

			/// <summary>
			/// No overwrites.
			/// </summary>
			public static readonly Entry Empty = new Entry { LocalizationOverwrites = new Dictionary<string, string>() };

			public Dictionary<string, string> LocalizationOverwrites;

			/// <summary>
			/// Reads the overwrites from the file's "LocalizationOverwrites" object; string values only.
			/// </summary>
			public static Entry FromHashtable(Hashtable table)
			{
				Entry entry = new Entry { LocalizationOverwrites = new Dictionary<string, string>() };
				Hashtable overwrites = table != null ? table[OVERWRITES_KEY] as Hashtable : null;
				if (overwrites != null)
				{
					foreach (DictionaryEntry overwrite in overwrites)
					{
						if (overwrite.Value is string)
						{
							entry.LocalizationOverwrites[overwrite.Key.ToString()] = (string)overwrite.Value;
						}
					}
				}
				return entry;
			}
		}
	}
}
