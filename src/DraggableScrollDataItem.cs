/// <summary>
/// An item of a scroll list that the player can drag out of the list.
/// </summary>
public class DraggableScrollDataItem : ScrollDataItem
{
	#region Fields
	public bool m_IsDraggable = true;
	#endregion
}
