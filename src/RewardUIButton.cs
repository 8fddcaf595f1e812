using UnityEngine;

public class RewardUIButton : UIButton
{
	#region MEMBERS
	public LandanoSprite m_MainSprite;
	public LandanoSprite m_Highlight;

	protected string m_RewardName; //Use properties to make it unique

	public string RewardName { get { return m_RewardName; } set { m_RewardName = value; } }
	#endregion
}
