/// <summary>
/// The framework's side panel: the panel that slides between its closed, opened and hidden positions and tells
/// its observers its state. It is the panel written as SpecialOrderUISidePanel, under the framework's name.
/// </summary>
public class SidePanel : SpecialOrderUISidePanel
{
}
