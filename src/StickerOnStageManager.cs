using UnityEngine;

/// <summary>
/// Lays stickers on the stage, as children of this object: a sticker of the tray dragged there keeps the container's
/// position, rotation and world scale; a tapped one is laid unturned at the tap position, spread at random within the
/// drop offset. A sticker is made from its prefab (Prefabs/Stickers/&lt;item ID&gt;, whose collider takes its touches)
/// and takes the scale of the sticker anchor when there is one. The player moves a laid sticker and scales it
/// between the sticker ratios; its moves and the end of its touch reach the subclasses, which may remove it.
/// </summary>
public class StickerOnStageManager : SubjectObserver
{
	#region Fields
	private const string STICKER_PREFAB_PATH = "Prefabs/Stickers";

	[SerializeField]
	protected Transform m_StickerOnStageFromTapPosition;

	[SerializeField]
	protected Vector2 m_DropItemMaxOffset = new Vector2(50.0f, 50.0f);

	[SerializeField]
	protected Transform m_StickerScaleAnchor;

	[SerializeField]
	protected float m_MinScaleRatio = 0.5f;

	[SerializeField]
	protected float m_MaxScaleRatio = 2.0f;
	#endregion

	#region Public Methods
	public virtual DroppedItem AddStickerDragged(ItemContainer itemContainer)
	{
		return AddSticker(itemContainer.m_ItemId, itemContainer.transform.position, itemContainer.transform.eulerAngles, itemContainer.transform.lossyScale);
	}

	public virtual DroppedItem AddStickerFromTap(ItemContainer itemContainer)
	{
		Vector3 position = (m_StickerOnStageFromTapPosition == null) ? Vector3.zero : m_StickerOnStageFromTapPosition.position;
		position += new Vector3(Random.Range(-m_DropItemMaxOffset.x, m_DropItemMaxOffset.x), Random.Range(-m_DropItemMaxOffset.y, m_DropItemMaxOffset.y), 0);
		return AddSticker(itemContainer.m_ItemId, position, Vector3.zero, itemContainer.transform.lossyScale);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		TransformableController sticker = subject as TransformableController;
		if (sticker != null && args is TransformableController.eTouchEvent)
		{
			if ((TransformableController.eTouchEvent)args == TransformableController.eTouchEvent.MOVED)
			{
				OnStickerTouchMove(sticker.gameObject, sticker.TouchPosition);
			}
			else
			{
				OnStickerTouchEnded(sticker.gameObject, sticker.TouchPosition);
			}
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Lays the sticker of the item; null when it has no prefab.
	/// </summary>
	protected DroppedItem AddSticker(string itemId, Vector3 position, Vector3 eulerAngles, Vector3 scale)
	{
		Transform sticker = RecipeAssetsLoader.LoadAssetItem<Transform>(itemId, STICKER_PREFAB_PATH);
		if (sticker == null)
		{
			Debug.LogError("StickerOnStageManager: no sticker " + itemId);
			return null;
		}
		sticker.parent = transform;
		sticker.position = position;
		sticker.eulerAngles = eulerAngles;
		Vector3 parentScale = transform.lossyScale;
		sticker.localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);

		DroppedItem droppedItem = sticker.gameObject.AddComponent<DroppedItem>();
		droppedItem.m_ItemId = itemId;
		TransformableController transformable = sticker.gameObject.AddComponent<TransformableController>();
		transformable.RegisterObserver(this);
		SetStickerRatios(transformable, sticker.gameObject);
		ScaleContainerToAnchor(sticker.gameObject);
		return droppedItem;
	}

	protected void RemoveSticker(GameObject stickerObj)
	{
		Destroy(stickerObj);
	}

	/// <summary>
	/// Called on each move of a laid sticker.
	/// </summary>
	protected virtual void OnStickerTouchMove(GameObject stickerObj, Vector3 touchPosition)
	{
	}

	/// <summary>
	/// Called when the player lets go of a laid sticker.
	/// </summary>
	protected virtual void OnStickerTouchEnded(GameObject stickerObj, Vector3 touchPosition)
	{
	}

	protected virtual void SetStickerRatios(TransformableController sticker, GameObject stickerContainer)
	{
		sticker.m_MinScaleRatio = m_MinScaleRatio;
		sticker.m_MaxScaleRatio = m_MaxScaleRatio;
	}

	protected virtual void ScaleContainerToAnchor(GameObject stickerContainer)
	{
		if (m_StickerScaleAnchor != null)
		{
			stickerContainer.transform.localScale = m_StickerScaleAnchor.localScale;
		}
	}
	#endregion
}
