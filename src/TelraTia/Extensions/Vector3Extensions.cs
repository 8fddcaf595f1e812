using UnityEngine;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Vector helpers.
	/// </summary>
	public static class Vector3Extensions
	{
		#region Public Methods
		/// <summary>
		/// The component-wise product of two vectors.
		/// </summary>
		public static Vector3 Mul(this Vector3 self, Vector3 other)
		{
			return new Vector3(self.x * other.x, self.y * other.y, self.z * other.z);
		}
		#endregion
	}
}
