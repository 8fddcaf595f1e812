using UnityEngine;

/// <summary>
/// A food colouring dropper made in the colour picked (the step view paints its cap, drop and splash): its drop falls
/// and its splash particles burst with each squeeze.
/// </summary>
public class CustomFoodColoringIngredientObject : FoodColoringIngredientObject
{
	#region Fields
	public Transform m_Drop;
	public ParticleSystem m_SplashParticle;
	#endregion

	#region Protected Methods
	protected override void Squeeze()
	{
		base.Squeeze();
		if (m_SplashParticle != null)
		{
			m_SplashParticle.Play();
		}
	}
	#endregion
}
