using UnityEngine;

namespace TelraTia.Math
{
	/// <summary>
	/// A segment of a 2D path, from P1 to P2.
	/// </summary>
	public class Line
	{
		#region Constructor
		public Line(Vector2 p1, Vector2 p2)
		{
			P1 = p1;
			P2 = p2;
		}
		#endregion

		#region Properties
		public Vector2 P1 { get; set; }

		public Vector2 P2 { get; set; }
		#endregion

		#region Public Methods
		/// <summary>
		/// The x of the line through P1 and P2 at the height y; P1's x for a level line.
		/// </summary>
		public float GetX(float y)
		{
			if (Mathf.Approximately(P1.y, P2.y))
			{
				return P1.x;
			}
			return P1.x + (y - P1.y) * (P2.x - P1.x) / (P2.y - P1.y);
		}
		#endregion
	}
}
