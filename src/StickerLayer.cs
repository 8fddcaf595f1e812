using UnityEngine;

/// <summary>
/// The layer of the stickers laid on the lunch box: its sticker manager lays them in it, and their masks follow the
/// lid while it opens and closes.
/// </summary>
public class StickerLayer : LunchboxLayer
{
	#region Fields
	private const string MASK_SCALE_PROPERTY = "_MaskScale";

	[SerializeField]
	private StickerOnStageManager m_StickerManager;
	#endregion

	#region Properties
	public StickerOnStageManager StickerManager
	{
		get { return m_StickerManager; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Gives the masks of the stickers the scale of the shape's mask scaling transform.
	/// </summary>
	public void UpdateStickerMask()
	{
		Vector3 maskScale = m_LunchboxManager.ShapeLayer.LunchboxShape.MaskScalingTransform.lossyScale;
		foreach (Renderer sticker in GetComponentsInChildren<Renderer>())
		{
			sticker.material.SetVector(MASK_SCALE_PROPERTY, maskScale);
		}
	}
	#endregion
}
