/*
 * Each frame the base update runs with the vortex container at unit scale. Then the scale saved in
 * Awake is put back, which overwrites any other change made to it.
 */
using UnityEngine;

public class CustomScalableMixture : ScalableMixture
{
	public Transform m_VortexContainer;

	private Vector3 m_VortexScale;

	protected override void Awake()
	{
		base.Awake();
		if (m_VortexContainer != null)
		{
			m_VortexScale = m_VortexContainer.localScale;
		}
	}

	protected override void Update()
	{
		if (m_VortexContainer != null)
		{
			m_VortexContainer.localScale = Vector3.one;
			base.Update();
			m_VortexContainer.localScale = m_VortexScale;
		}
		else
		{
			base.Update();
		}
	}
}
