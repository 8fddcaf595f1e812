/*
 * Plays one of two inspector-named clips on the blade Animation, one on start and one on stop.
 */
using UnityEngine;

public class BlenderBladeAnimator : MonoBehaviour
{
	[SerializeField] Animation m_BlenderBladeAnimation  = null;

	[SerializeField] string m_BlenderBladeStartAnimation = string.Empty;
	[SerializeField] string m_BlenderBladeEndAnimation = string.Empty;
	
	public void OnStartBlenderBladeAnimation()
	{
		m_BlenderBladeAnimation.Play( m_BlenderBladeStartAnimation );
    }
	
	public void OnStopBlenderBladeAnimation()
	{
		m_BlenderBladeAnimation.Play( m_BlenderBladeEndAnimation );
    }
}
