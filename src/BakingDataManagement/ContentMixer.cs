using System.Collections.Generic;
using UnityEngine;

namespace BakingDataManagement
{
	/// <summary>
	/// Mixes the colours of what a container holds.
	/// </summary>
	public static class ContentMixer
	{
		#region Public Methods
		/// <summary>
		/// The average of the colours of the items, each weighted by its weight; white for no weight at all.
		/// </summary>
		public static Color Mix(IEnumerable<KeyValuePair<Color, float>> weightedColors)
		{
			Color sum = new Color(0f, 0f, 0f, 0f);
			float total = 0f;
			foreach (KeyValuePair<Color, float> weightedColor in weightedColors)
			{
				if (weightedColor.Value > 0f)
				{
					sum += weightedColor.Key * weightedColor.Value;
					total += weightedColor.Value;
				}
			}
			return total > 0f ? sum / total : Color.white;
		}
		#endregion
	}
}
