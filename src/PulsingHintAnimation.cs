using UnityEngine;

/// <summary>
/// This class is used to play an animation over some interactive items to hint at the user what they can do next.
/// </summary>
public class PulsingHintAnimation : HintAnimation
{

    #region Inspector Variables

    [SerializeField]
    protected Animation m_Animation = null;

    #endregion


    #region Unity Methods

    protected override void Awake()
    {
        base.Awake();

        this.m_AnimationDuration = this.m_Animation.clip.length;
    }

    #endregion


    #region Inherited Methods

    protected override void HideItems()
    {
        base.HideItems();

        this.m_Animation.Stop();
        this.m_Animation.gameObject.SetActive(false);
    }

    protected override void ShowItems()
    {
        base.ShowItems();

        this.m_Animation.gameObject.SetActive(true);
        this.m_Animation.Play();
    }

    #endregion
}
