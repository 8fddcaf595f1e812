using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
	/// <summary>
	/// The framework's UI image.
	/// </summary>
	public class BUIImage : Image
	{
	}
}
