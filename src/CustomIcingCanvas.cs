using UnityEngine;

/// <summary>
/// The icing canvas of the decorating steps.
/// </summary>
public class CustomIcingCanvas : MonoBehaviour
{
	/// <summary>
	/// Whether the interface buttons are turned off while the player ices.
	/// </summary>
	public static bool DisableUI;
}
