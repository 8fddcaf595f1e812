using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
	/// <summary>
	/// A UI style: the colours that stylable elements take.
	/// </summary>
	public class BUIStyleResource : ScriptableObject
	{
		#region Fields
		[SerializeField]
		private Color m_PrimaryColor = Color.white;
		#endregion

		#region Properties
		public Color PrimaryColor
		{
			get { return m_PrimaryColor; }
			set { m_PrimaryColor = value; }
		}
		#endregion
	}
}
