/// <summary>
/// A drawing canvas of the lunch box: the drawing itself or the mask of its glitter. It keeps the id of the colour it
/// is drawn with (the brush mode's name for the eraser).
/// </summary>
public class LunchboxCanvas : TouchableCanvas
{
	#region Fields
	public string m_ColorID;
	#endregion
}
