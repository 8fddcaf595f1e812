/*
 * Chooses an ingredient's anchor offset and animation names according to how many ingredients
 * already sit on the anchor. The count is static, so every instance shares it. Awake finds the
 * child ingredient and subscribes to it. On DRAG_BEGAN the current count is used as the index into
 * the inspector arrays. DRAG_SUCCESSFUL adds one to the count, while SEQUENCE_FINISHED or
 * destruction takes one away. Example: with two ingredients on the anchor, a third drag uses entry
 * 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class DraggedIngredientAnchorPriority : MonoBehaviour, IObserver
{
	[SerializeField]
	private List<AnimationNames> m_AnimationNames = new List<AnimationNames>();

	[SerializeField]
	private Vector3[] m_AnchorPositionOffsets;

	private IngredientObject m_IngredientObject;
	private IngredientAnimation m_IngredientAnimation;

	public bool m_IsEnabled = true;

	private bool m_IngredientIsOnAnchor;
	/// <summary>
	/// Shared by every instance; each instance changes it at most once per stay on the anchor,
	/// guarded by m_IngredientIsOnAnchor.
	/// </summary>
	private static int m_IngredientsOnAnchor = 0;

	// Monobehaviours functions
	protected void Awake()
	{
		m_IngredientObject = GetComponentInChildren<IngredientObject>();
		m_IngredientAnimation = GetComponentInChildren<IngredientAnimation>();

		if (m_IngredientObject != null)
		{
			m_IngredientObject.RegisterObserver(this);
		}
	}
	
	protected void OnDestroy()
	{
		if (m_IngredientIsOnAnchor) {
			// Keeps the shared count right when an ingredient is destroyed while still on the
			// anchor.
			m_IngredientsOnAnchor--;
		}
	}

	// Other functions
	private void UpdateAnchorSettings(int index)
	{
		if (index < 0) 
		{
			return;
		}

		// An index beyond either array leaves the earlier settings in place, for example index 3
		// with three offsets.
		if (m_IngredientObject != null && index <= m_AnchorPositionOffsets.Length - 1) 
        {
			m_IngredientObject.m_AnchorPositionOffset = m_AnchorPositionOffsets[index];
        }
		
        if (m_IngredientAnimation != null && index <= m_AnimationNames.Count - 1)
		{
			// Empty names keep the animation's current name, so each entry can override only some
			// of the three.
			if (!string.IsNullOrEmpty(m_AnimationNames[index].m_InAnimationName))
			{
				m_IngredientAnimation.m_InAnimationName = m_AnimationNames[index].m_InAnimationName;
			}
			
			if (!string.IsNullOrEmpty(m_AnimationNames[index].m_BackToIdleAnimationName))
			{
				m_IngredientAnimation.m_BackToIdleAnimationName = m_AnimationNames[index].m_BackToIdleAnimationName;
			}

			if (!string.IsNullOrEmpty(m_AnimationNames[index].m_AddAnimationName))
			{
				m_IngredientAnimation.m_AddAnimationName = m_AnimationNames[index].m_AddAnimationName;
			}
		}
	}
	
	// Observer Functions
	public virtual void OnNotify(ISubject subject, object args)
	{
		// When disabled, the shared count is not updated either.
		if (!m_IsEnabled)
		{
			return;
		}

		if (subject == m_IngredientObject && args is IngredientObject.eIngredientObjectEvent)
		{
			switch ((IngredientObject.eIngredientObjectEvent)args)
			{
				case IngredientObject.eIngredientObjectEvent.DRAG_BEGAN:
				{
					UpdateAnchorSettings(m_IngredientsOnAnchor);
				}
				break;
				case IngredientObject.eIngredientObjectEvent.DRAG_SUCCESSFUL:
				{
					if (!m_IngredientIsOnAnchor) {
						m_IngredientsOnAnchor++;
						m_IngredientIsOnAnchor = true;
					}
				}
				break;
				case IngredientObject.eIngredientObjectEvent.SEQUENCE_FINISHED:
				{
					if (m_IngredientIsOnAnchor) {
						m_IngredientsOnAnchor--;
						m_IngredientIsOnAnchor = false;
					}
				}
				break;
			}
		}
	}
	
	// Public structures
	[System.Serializable]
	protected class AnimationNames
	{
		public string m_InAnimationName = string.Empty;
		
		public string m_BackToIdleAnimationName = string.Empty;

		public string m_AddAnimationName = string.Empty;
	}
}
