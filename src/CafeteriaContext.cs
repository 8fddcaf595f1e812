/*
 * Shared data for the cafeteria states. It holds the character animator, the incoming parameters,
 * the order thought bubble, and values the states hand to each other, such as the selected food,
 * the previous state id, the zoom target and two flags. PlayMusic replaces every looping effect
 * with looping music plus the ambience loop, and ViewClosed stops and removes that loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class CafeteriaContext : Context
{
    #region	Constants
    public const string AMBIANCE_LOOPING_SFX_PATH = "Ambiance/HKLUNCHBOX_INTRO_SFX_CafAmbiance_LOOP";
    /// <summary>
    /// Key the ambience loop is registered under; ViewClosed uses it to stop and remove the same
    /// loop.
    /// </summary>
    public const string AMBIANCE_LOOPING_SFX_KEY= "AMBIANCE_LOOPING_SFX";
    #endregion

    public HKAnimator           m_Animation;
    /// <summary>
    /// The enter state reads its END_EVENT and FULL CYCLE keys.
    /// </summary>
    public Dictionary<string,object> m_Parameters;
    [SerializeField] SpecialOrderToughtBubble   m_ToughtBubble;

    string m_SelectedFood;
    [TypeSafeEnum(typeof(eCafeteriaStateId))]
    string m_FromStateId;
    RecipeCardButton m_ZoomInTarget;
    string m_Zoom;
    bool m_InGameHomeButton;
    bool m_FullCycle;

    public HKAnimator NorleRiaAnimation
    {
        get { return m_Animation; }
    }

    public string SelectedFood
    {
        get { return m_SelectedFood; }
        set 
        {
            m_SelectedFood = value;
            // Setting the food also loads it into the thought bubble, so the bubble must be
            // assigned first.
            m_ToughtBubble.LoadCorrectFood( m_SelectedFood );
        }
    }

    public SpecialOrderToughtBubble ToughtBubble
    {
        get { return m_ToughtBubble; }
    }

    public string FromStateId
    {
        get { return m_FromStateId; }
        set { m_FromStateId = value; }
    }

    public RecipeCardButton ZoomInTarget
    {
        get { return m_ZoomInTarget; }
        set { m_ZoomInTarget = value; }
    }

    public string Zoom
    {
        get { return m_Zoom; }
        set { m_Zoom = value; }
    }

    public bool InGameHomeButton
    {
        get { return m_InGameHomeButton; }
        set { m_InGameHomeButton = value; }
    }

    public bool FullCycle
    {
        get { return m_FullCycle; }
        set { m_FullCycle = value; }
    }

    public void PlayMusic()
    {
        // All looping effects stop before the ambience starts, so afterwards only it loops.
        AudioManager.Instance.StopAllLoopingSFX();
        AudioManager.Instance.SetMusicAsLooping( true );
        AudioManager.Instance.PlayMusic( "Music_MM_Music" );
        AudioManager.Instance.PlayLoopingSFX( AMBIANCE_LOOPING_SFX_KEY, AMBIANCE_LOOPING_SFX_PATH, 1f );
    }

    public void ViewClosed()
    {
        AudioManager.Instance.StopLoopingSFX( AMBIANCE_LOOPING_SFX_KEY, false );
        AudioManager.Instance.RemoveLoopingSFX( AMBIANCE_LOOPING_SFX_KEY );
    }
}
