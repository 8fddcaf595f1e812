using UnityEngine;

namespace TelraTia.Math
{
	/// <summary>
	/// Bezier curves.
	/// </summary>
	public static class Bezier
	{
		#region Public Methods
		/// <summary>
		/// The point at the ratio t (0 to 1) of the cubic curve from p0 to p3 with the control points p1 and p2.
		/// </summary>
		public static Vector3 Cubic(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			float u = 1f - t;
			return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
		}
		#endregion
	}
}
