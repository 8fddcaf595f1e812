/*
 * Holds one credits entry: either text with its TextType, or an image index, which AddImage marks
 * as TextType.Image.
 */
using UnityEngine;

public struct CreditsInfo
{
	public string m_Text;
	public int m_ImageIndex;
	public Vector3 m_ImageScale;
	public Credits.TextType m_TextType;
	
	public void AddText(string aText, Credits.TextType aTextType)
	{
		m_Text = aText;
		m_TextType = aTextType;
	}
	
	public void AddImage(int aImageIndex)
	{
		m_ImageIndex = aImageIndex;
		m_TextType = Credits.TextType.Image;
	}	
};
