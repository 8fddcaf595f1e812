using UnityEngine;

/// <summary>
/// The three colours of a game colour: highlight, base and outline.
/// </summary>
public class ColorPalette
{
	#region Fields
	public Color m_ColourHighlight;
	public Color m_ColourBase;
	public Color m_ColourOutline;
	#endregion

	#region Constructor
	/// <summary>
	/// With inByteRange the components are given from 0 to 255 and are brought to 0 to 1.
	/// </summary>
	public ColorPalette(Color highlight, Color baseColour, Color outline, bool inByteRange)
	{
		float scale = inByteRange ? 1f / 255f : 1f;
		m_ColourHighlight = highlight * scale;
		m_ColourBase = baseColour * scale;
		m_ColourOutline = outline * scale;
	}
	#endregion
}
