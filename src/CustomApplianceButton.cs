/*
 * After the base setup, moves and rescales the appliance icon for specific appliance types. It
 * looks the type up in two tables keyed by the same type strings. Types missing from either table
 * keep whatever position and scale the base init gave them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Display the image associated to the appliance that the user is selecting.
/// </summary>
public class CustomApplianceButton : ApplianceButton
{
	private const string BASIC_OVEN = "BasicOven";
	private const string BASIC_FREEZER = "BasicFreezer";
	private const string ICING_BAG = "IcingBag";
	private const string MANUAL_BLENDER = "ManualBlender";
	private const string MANUAL_BLENDER_SOUP = "ManualBlenderSoup";
	private const string REGULAR_KNIFE = "RegularKnife";
	private const string WOODEN_SPOON = "WoodenSpoon";
	
	/// <summary>
	/// Local offsets per type; every entry shares the same z. For example, "ManualBlender" shifts
	/// the icon 10 units right and 28 up.
	/// </summary>
	private static readonly Dictionary<string, Vector3> ICON_POSITIONS = new Dictionary<string, Vector3>()
	{
		{BASIC_OVEN, new Vector3( 0.0f, 0.0f, -0.02f)},
		{BASIC_FREEZER, new Vector3( -5.0f, -5.0f, -0.02f)},
		{ICING_BAG, new Vector3( 0.0f, 0.0f, -0.02f)},
		{MANUAL_BLENDER, new Vector3( 10.0f, 28.0f, -0.02f)},
		{MANUAL_BLENDER_SOUP, new Vector3( 10.0f, 28.0f, -0.02f)},
		{REGULAR_KNIFE, new Vector3( 0.0f, 0.0f, -0.02f)},
		{WOODEN_SPOON, new Vector3( 0.0f, 0.0f, -0.02f)}
	};
	
	/// <summary>
	/// Only x and y are scaled; for example, "BasicFreezer" enlarges the icon to 1.2 times its
	/// size.
	/// </summary>
	private static readonly Dictionary<string, Vector3> ICON_SCALES = new Dictionary<string, Vector3>()
	{
		{BASIC_OVEN, new Vector3( 1.0f, 1.0f, 1.0f)},
		{BASIC_FREEZER, new Vector3( 1.2f, 1.2f, 1.0f)},
		{ICING_BAG, new Vector3( 1.0f, 1.0f, 1.0f)},
		{MANUAL_BLENDER, new Vector3( 0.75f, 0.75f, 1.0f)},
		{MANUAL_BLENDER_SOUP, new Vector3( 0.75f, 0.75f, 1.0f)},
		{REGULAR_KNIFE, new Vector3( 1.0f, 1.0f, 1.0f)},
		{WOODEN_SPOON, new Vector3( 1.0f, 1.0f, 1.0f)}
	};
	
	/// <summary>
	/// Init the specified Appliance Type.
	/// </summary>
	/// <param name="applianceType">Appliance type.</param>
	public override void Init (string applianceType)
	{
		base.Init (applianceType);
		
		// Both tables must hold the key, so a type added to only one of them is ignored.
		if( m_ApplianceIcon != null && ICON_POSITIONS.ContainsKey( applianceType) && ICON_SCALES.ContainsKey( applianceType) )
		{
			m_ApplianceIcon.transform.localPosition = ICON_POSITIONS[applianceType];
			m_ApplianceIcon.transform.localScale = ICON_SCALES[applianceType];
		}
	}
}
