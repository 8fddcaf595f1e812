/*
 * Accepts stickers only where their pivot point lies inside a 2D polygon outline belonging to the
 * current decorating step. While a sticker is moved, its mesh renderers fade to half alpha outside
 * the outline and return to full alpha inside. On release, a sticker outside the outline is
 * removed. The collider is looked up on first use and then cached. Renderers are gathered on the
 * first move of each drag and cleared when that touch ends.
 */
using UnityEngine;

public class StickerOnColliderManager : StickerOnStageManager
{
	public StickerOnColliderManager()           : base()           { }

	private MeshRenderer[] m_CurrentMeshRenderers;

	private PolygonCollider2D m_Collider;

	private bool m_IsItemDragged = false;

	private float m_InvalidPlacementAlpha = 0.5f;
	private float m_ValidPlacementAlpha = 1.0f;

	public override DroppedItem AddStickerDragged(ItemContainer itemContainer)
	{
		if (IsStickerInCollider(itemContainer.gameObject))
		{
			return AddSticker(itemContainer.m_ItemId, itemContainer.transform.position, itemContainer.transform.eulerAngles, itemContainer.transform.lossyScale);
		}
		// A drag released outside the outline adds nothing, and the caller gets null.
		return null;
	}		

	protected override void OnStickerTouchMove(GameObject stickerObj, Vector3 touchPosition)
	{
		base.OnStickerTouchMove(stickerObj, touchPosition);

		if (!m_IsItemDragged)
		{
			m_IsItemDragged = true;
			m_CurrentMeshRenderers = stickerObj.GetComponentsInChildren<MeshRenderer>();
		}

		if (IsStickerInCollider(stickerObj)) 
		{
			SetMeshRenderersAlpha(m_ValidPlacementAlpha);
		}
		else
		{
			SetMeshRenderersAlpha(m_InvalidPlacementAlpha);
		}
	}

	protected override void OnStickerTouchEnded(GameObject stickerObj, Vector3 touchPosition)
	{
		base.OnStickerTouchEnded(stickerObj, touchPosition);

		if (!IsStickerInCollider(stickerObj)) 
		{
			RemoveSticker(stickerObj);
		}

		m_IsItemDragged = false;
		m_CurrentMeshRenderers = null;
	}

	protected virtual void RetrieveStickerCollider()
	{
		// The bounding object is looked up by its step name plus the "(Clone)" suffix that
		// instantiated objects carry. If nothing matches, m_Collider stays null and the next check
		// tries again.
		GameObject colliderObj = GameObject.Find(((DecoratingRecipeStep)(object)RecipeManager.Instance.GetCurrentRecipeStep()).BoundingObject + "(Clone)");
		if (colliderObj != null)
		{
			m_Collider = colliderObj.GetComponentInChildren<PolygonCollider2D>();
		}
    }

	private bool IsStickerInCollider(GameObject stickerObj)
	{
		if (m_Collider == null)
		{
			RetrieveStickerCollider();
		}
		if (m_Collider != null) 
		{
			return m_Collider.OverlapPoint(stickerObj.transform.position);
		}

		// With no collider found, every position counts as outside.
		return false;
	}

	private void SetMeshRenderersAlpha(float alpha)
	{
		// Relies on m_CurrentMeshRenderers having been filled by the first touch move of the
		// current drag.
		foreach (MeshRenderer meshRenderer in m_CurrentMeshRenderers)
		{
			var color = meshRenderer.material.color;
			color.a = alpha;
			meshRenderer.material.color = color;
		}
	}
}
