/*
 * Draggable scroll item that carries a sprinkles brush texture and a brush scale defaulting to 1.
 */
using UnityEngine;

public class SprinklesDataItem : DraggableScrollDataItem {

	public Texture2D m_BrushTexture;
	public float m_BrushScale = 1.0f;

}
