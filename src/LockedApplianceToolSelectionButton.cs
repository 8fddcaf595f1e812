/// <summary>
/// The button that swaps the step's appliance for the next one, which may be locked; a blender that it tells of a tap
/// stops blending while the appliances are swapped.
/// </summary>
public class LockedApplianceToolSelectionButton : ApplianceToolSelectionButton
{
}
