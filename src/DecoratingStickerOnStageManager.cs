/*
 * Places decoration stickers at one fixed uniform start scale and sets their resize limits. If the
 * start or max scale is still -1, the base behaviour is kept instead. The drag and tap paths each
 * build a position, rotation and scale and pass them to AddSticker. SetStickerRatios then narrows
 * the scale range, and ScaleContainerToAnchor skips anchor scaling whenever a fixed start scale is
 * set.
 */
using System;
using UnityEngine;

public class DecoratingStickerOnStageManager : StickerOnStageManager
{
	protected const float	    MINIMUM_SCALE		        = 0.5f;

	/// <summary>
	/// -1 means unset. Stickers then keep the world scale of the container they came from, and the
	/// base anchor scaling still runs.
	/// </summary>
	protected float				m_StickerStartScale			= -1;
    protected float				m_StickerMaxScale		    = -1;

	#region PROPERTIES


	public float StickerStartScale
	{
		get{ return m_StickerStartScale;}
		set{ m_StickerStartScale = value;}
	}

	public float StickerMaxScale
	{
		get{ return m_StickerMaxScale;}
		set{ m_StickerMaxScale = value;}
	}

	#endregion

	#region PUBLIC_METHODS	

	public override DroppedItem AddStickerDragged(ItemContainer itemContainer)
	{
		//Scale and rotation.
		Vector3 finalScale = Vector3.one;
		// A set start scale replaces the container's lossyScale on all three axes. For example,
		// 0.8 gives (0.8, 0.8, 0.8).
		if ( m_StickerStartScale != -1  )
		{
			finalScale = new Vector3(m_StickerStartScale, m_StickerStartScale, m_StickerStartScale);	
		}
		else
		{
			finalScale = itemContainer.transform.lossyScale;
		}

		return AddSticker(itemContainer.m_ItemId, itemContainer.transform.position, itemContainer.transform.eulerAngles, finalScale);
	}

	public override DroppedItem AddStickerFromTap(ItemContainer itemContainer)
	{
		//Position.
		Vector3 position	= (m_StickerOnStageFromTapPosition == null) ? Vector3.zero : m_StickerOnStageFromTapPosition.position;
		
		// Random x and y jitter within plus or minus m_DropItemMaxOffset spreads out stickers
		// added by repeated taps. Depth is left unchanged.
		position += new Vector3
		(
			UnityEngine.Random.Range(-m_DropItemMaxOffset.x, m_DropItemMaxOffset.x), 
			UnityEngine.Random.Range(-m_DropItemMaxOffset.y, m_DropItemMaxOffset.y),
			0
		);
		
		//Scale and rotation.
		Vector3 finalScale = Vector3.one;
		if ( m_StickerStartScale != -1  )
		{
			finalScale = new Vector3(m_StickerStartScale, m_StickerStartScale, m_StickerStartScale);	
		}
		else
		{
			finalScale = itemContainer.transform.lossyScale;
		}

		// Tapped stickers always start unrotated, unlike dragged ones, which keep the container's
		// eulerAngles.
		return AddSticker(itemContainer.m_ItemId, position, Vector3.zero, finalScale);
	}

	#endregion
			
	protected override void SetStickerRatios(TransformableController sticker, GameObject stickerContainer)
	{
		base.SetStickerRatios(sticker, stickerContainer);


		if ( m_StickerMaxScale != -1  )
		{
			sticker.m_MaxScaleRatio = m_StickerMaxScale;

			// With a start scale, the minimum ratio is max minus start. For example, max 2 and
			// start 0.8 give 1.2. Otherwise the base minimum is kept. Either way it is raised to
			// at least 0.5.
			float stickerMinScale = m_StickerStartScale != -1 ? m_StickerMaxScale - m_StickerStartScale : sticker.m_MinScaleRatio;
			
			sticker.m_MinScaleRatio = Mathf.Max(MINIMUM_SCALE, stickerMinScale);
		}
	}
	
	protected override void ScaleContainerToAnchor(GameObject stickerContainer)
	{
		// With a fixed start scale, the container is not rescaled to the anchor, so the scale
		// chosen in AddSticker stays.
		if( m_StickerStartScale == -1 )
		{
			base.ScaleContainerToAnchor(stickerContainer);
		}
	}
}
