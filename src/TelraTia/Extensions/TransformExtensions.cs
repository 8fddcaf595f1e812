using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Transform helpers.
	/// </summary>
	public static class TransformExtensions
	{
		#region Public Methods
		/// <summary>
		/// Gives the transform the world scale: its local scale with its parents' scale divided out.
		/// </summary>
		public static void SetLossyScale(this Transform self, Vector3 lossyScale)
		{
			Vector3 parentScale = self.parent != null ? self.parent.lossyScale : Vector3.one;
			self.localScale = new Vector3(lossyScale.x / parentScale.x, lossyScale.y / parentScale.y, lossyScale.z / parentScale.z);
		}
		#endregion
	}
}
