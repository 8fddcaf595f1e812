/// <summary>
/// The tab buttons of a tray, one a scroll list: a toggle button group that tells its observers the index of the tab
/// chosen.
/// </summary>
public class TabButtonGroup : ToggleButtonGroup
{
}
