using System.Collections.Generic;
using BakingParameters;
using UnityEngine;

/// <summary>
/// A mixture shown as one layer (MixtureLayer) for each of its ingredients, inside the bowl's Volume, which grows with
/// the content. A mixing tool stirs it: its layers turn with the stir and keep swirling, slowing down, once the tool
/// stops; their tints go from each ingredient's own colour to the content's average as the mixture gets mixed.
/// </summary>
public class ScalableMixture : BowlContent
{
	#region Fields
	[SerializeField]
	protected List<MixtureLayer> m_Layers = new List<MixtureLayer>();
	/// <summary>
	/// How fast the swirl slows down once the stir stops, in degrees per second per second.
	/// </summary>
	[SerializeField]
	protected float m_SwirlDeceleration = 720.0f;

	protected float m_SwirlSpeed;
	protected bool m_IsStirred;
	protected Color m_AverageTint = Color.white;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_Layers.Count == 0)
		{
			m_Layers.AddRange(GetComponentsInChildren<MixtureLayer>(true));
		}
	}

	protected virtual void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		if (!m_IsStirred && m_SwirlSpeed != 0f)
		{
			Turn(m_SwirlSpeed * Time.deltaTime);
			m_SwirlSpeed = Mathf.MoveTowards(m_SwirlSpeed, 0f, m_SwirlDeceleration * Time.deltaTime);
		}
		m_IsStirred = false;
	}
	#endregion

	#region Public Methods
	public override void UpdateContentAverageTint(float liquidRatio, float solidRatio, Color averageTint)
	{
		base.UpdateContentAverageTint(liquidRatio, solidRatio, averageTint);
		m_AverageTint = averageTint;
	}

	/// <summary>
	/// Stirs the mixture by the angle, at the speed, to the share of it that is mixed (0 to 1).
	/// </summary>
	public void Mix(float speedDegreesPerSecond, float deltaAngle, float mixedRatio)
	{
		m_IsStirred = true;
		m_SwirlSpeed = speedDegreesPerSecond;
		Turn(deltaAngle);
		foreach (MixtureLayer layer in m_Layers)
		{
			if (layer.m_CanTintChange)
			{
				layer.Tint = Color.Lerp(IngredientParameters.GetColor(layer.m_ID), m_AverageTint, mixedRatio).Lighten(layer.m_LightnessAmount);
			}
		}
	}

	/// <summary>
	/// The width of the widest layer.
	/// </summary>
	public float GetHighestVolumeSize()
	{
		float highest = 0f;
		foreach (MixtureLayer layer in m_Layers)
		{
			Renderer renderer = layer.GetComponent<Renderer>();
			if (renderer != null)
			{
				highest = Mathf.Max(highest, renderer.bounds.size.x);
			}
		}
		return highest;
	}
	#endregion

	#region Protected Methods
	protected void Turn(float angle)
	{
		foreach (MixtureLayer layer in m_Layers)
		{
			layer.transform.Rotate(0f, 0f, angle * layer.m_RotationScale);
		}
	}
	#endregion
}
