using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The content of a blender's jug while it blends: as the blend time goes by, its special ingredients (the pieces put
/// in) fade away and its blender layers (the blended content) are revealed, until the content is uniform at the end of
/// the blend duration; its blending animation turns at the blades' speed. A blend that fails plays its end animation
/// (the content bursting out); the explosion takes the colour it forces or the content's.
/// </summary>
public class BlenderContentController : BowlContentController
{
	#region Fields
	[SerializeField]
	protected List<BlenderLayer> m_BlenderLayers = new List<BlenderLayer>();
	[SerializeField]
	protected Animation m_BlenderAnimation;
	[SerializeField]
	protected string m_BlendingAnimationName = string.Empty;
	[SerializeField]
	protected string m_EndBlenderAnimationName = string.Empty;
	[SerializeField]
	protected bool m_ForceExplosionColor;
	[SerializeField]
	protected Color m_ExplosionColor = Color.white;
	[SerializeField]
	protected bool m_UseContentExplosionColor;
	#endregion

	#region Properties
	public bool ForceExplosionColor
	{
		get { return m_ForceExplosionColor; }
	}

	public Color ExplosionColor
	{
		get { return m_ExplosionColor; }
	}

	public bool UseContentExplosionColor
	{
		get { return m_UseContentExplosionColor; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the content blended for the time out of the duration, the blades turning at the speed (0 to 1).
	/// </summary>
	public void UpdateBlendingAnimation(float blendingSpeed, float blendTimer, float blendDuration)
	{
		float blendRatio = blendDuration > 0f ? Mathf.Clamp01(blendTimer / blendDuration) : 1f;
		foreach (List<SpecialIngredient> specialIngredients in SpecialIngredients.Values)
		{
			specialIngredients.ForEach(specialIngredient => specialIngredient.Hide(1f - blendRatio));
		}
		if (blendRatio > 0f)
		{
			m_BlenderLayers.ForEach(layer => layer.StartReveal());
		}
		if (m_BlenderAnimation != null)
		{
			if (!m_BlenderAnimation.IsPlaying(m_BlendingAnimationName))
			{
				m_BlenderAnimation.Play(m_BlendingAnimationName);
			}
			if (m_BlenderAnimation[m_BlendingAnimationName] != null)
			{
				m_BlenderAnimation[m_BlendingAnimationName].speed = blendingSpeed;
			}
		}
	}

	public void StopAnimatedLayers()
	{
		if (m_BlenderAnimation != null)
		{
			m_BlenderAnimation.Stop(m_BlendingAnimationName);
		}
	}

	public void PlayEndBlenderAnimation()
	{
		if (m_BlenderAnimation != null)
		{
			m_BlenderAnimation.Play(m_EndBlenderAnimationName);
		}
	}

	/// <summary>
	/// Puts the content back as it was before the blend: its pieces shown, its blended layers hidden.
	/// </summary>
	public void ResetBlendingStep()
	{
		StopAnimatedLayers();
		m_BlenderLayers.ForEach(layer => layer.Hide());
		ShowSpecialIngredients();
	}

	public void OnStepChanged()
	{
		StopAnimatedLayers();
	}
	#endregion
}
