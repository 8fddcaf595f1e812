using UnityEngine;

/// <summary>
/// A colour of the drawing's tray: its kind of paint (matte, glitter or hearts), the colour it paints with, and the
/// base and outline colours that the glitter and heart shaders take. Its colours are those set on it when it is
/// marked initialised; otherwise the drawing takes the game colour of its ID.
/// </summary>
public class ColorScrollDataItem : ScrollDataItem
{
	#region Types
	public enum eNailPolishType
	{
		MATTE,
		GLITTER,
		HEART
	}
	#endregion

	#region Fields
	[SerializeField]
	private eNailPolishType m_NailPolishType = eNailPolishType.MATTE;

	[SerializeField]
	private bool m_IsDataInitialized;

	[SerializeField]
	private Color m_MainColor = Color.white;

	[SerializeField]
	private Color m_ShaderBaseColor = Color.white;

	[SerializeField]
	private Color m_ShaderOutlineColor = Color.black;
	#endregion

	#region Properties
	public eNailPolishType NailPolishType
	{
		get { return m_NailPolishType; }
	}

	public bool IsDataInitialized
	{
		get { return m_IsDataInitialized; }
	}

	public Color MainColor
	{
		get { return m_MainColor; }
	}

	public Color ShaderBaseColor
	{
		get { return m_ShaderBaseColor; }
	}

	public Color ShaderOutlineColor
	{
		get { return m_ShaderOutlineColor; }
	}
	#endregion
}
