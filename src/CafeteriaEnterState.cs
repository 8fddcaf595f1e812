/*
 * Chooses the first cafeteria state from how the scene was reached. From the school yard it plays
 * music and goes to the classroom entry. After a finished recipe it removes the gallery item and
 * goes to grabbing the lunchbox. Otherwise it plays music, forces the camera to the recipe-card
 * zoom and goes to card selection. FromWhichScene reads the END_EVENT parameter and the recipe
 * manager, recording the home-button and full-cycle flags on the context along the way.
 */
using UnityEngine;

public class CafeteriaEnterState : CafeteriaState
{
    /// <summary>
    /// Set in OnBegin and returned by GetNextStateId.
    /// </summary>
    [TypeSafeEnum( typeof( eCafeteriaStateId ) )] string m_NextState = string.Empty;
    [SerializeField] LunchboxGalleryController m_LunchBoxGalleryController;
    [Header( "Zoom Info: Recipe Card Selection" )]
    [Tooltip( "This needs to be the same as in the zoom state for RecipeCardSelection." )]
    [SerializeField] Transform m_ZoomLocation;
    /// <summary>
    /// Camera size passed with m_ZoomLocation to CafeteriaZoom.ForceCameraTo.
    /// </summary>
    [Tooltip( "This needs to be the same as in the zoom state for RecipeCardSelection." )] [SerializeField] float m_Size = 192;
    const string SCHOOL_YARD = "SCHOOL_YARD";
    const string FINISHED_RECIPE = "FinishedRecipe";

    public override void OnBegin()
    {
        base.OnBegin();
        switch( FromWhichScene() )
        {
            case SCHOOL_YARD:
                m_CafeteriaContext.PlayMusic();
                m_NextState = eCafeteriaStateId.ENTERFROMCLASSROOM_STATE;
                break;

            case FINISHED_RECIPE:
                if( null != m_LunchBoxGalleryController )
                {
                    // A negative index picks the last gallery item; e.g. -1 with 5 items removes
                    // index 4.
                    int index = RecipeManager.m_GalleryItemIndex < 0 ? GalleryItemManager.Instance.GalleryItems.Count - 1 : RecipeManager.m_GalleryItemIndex;
                    m_LunchBoxGalleryController.RemoveItemByAddedIndex( index );
                }
                m_NextState = eCafeteriaStateId.GRABLUNCHBOX_STATE;
                break;
            default:
                m_CafeteriaContext.PlayMusic();
                CafeteriaZoom.ForceCameraTo( m_Size, m_ZoomLocation.position );
                m_NextState = eCafeteriaStateId.RECIPECARDSELECTION_STATE;
                break;
        }

        // The state switches at once, inside OnBegin.
        m_CurrentContext.SetCurrentState( m_NextState );
    }

    public override string GetNextStateId()
    {
        return m_NextState;
    }

    private string FromWhichScene()
    {
        // The end-event path needs the key, a recipe manager and a last recipe name; otherwise the
        // last active view key decides.
        if( m_CafeteriaContext.m_Parameters.ContainsKey( "END_EVENT" ) && !RecipeManager.IsInstanceNull && !string.IsNullOrEmpty( RecipeManager.Instance.LastRecipeName ))
        {
            RecipeManager.eEndEvents       endEvent = (RecipeManager.eEndEvents)m_CafeteriaContext.m_Parameters["END_EVENT"];
            // Special order requests are reset for either end event.
            RecipeManager.Instance.Recipe.CurrentSpecialOrder.ResetRequests();
            if( endEvent == RecipeManager.eEndEvents.FINISHED )
            {
                return FINISHED_RECIPE;
            }
            else
            {
                // Any end event other than FINISHED sets the home-button flag and returns an empty
                // string, which falls to the default case.
                m_CafeteriaContext.InGameHomeButton = true;
                return string.Empty;
            }
        }
        else
        {
            // True only when the parameters contain FULL CYCLE.
            m_CafeteriaContext.FullCycle = m_CafeteriaContext.m_Parameters.ContainsKey( "FULL CYCLE" );
            return FlowManager.Instance.LastActiveViewKey;
        }
    }
}
