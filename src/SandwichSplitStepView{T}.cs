/*
 * Slides the sandwich off screen, cuts it into quarters there, then slides it back and ends the
 * step. Opening the view records the sandwich's position and starts an iTween move to the
 * off-screen anchor. The callback of that move is found by name on this view's object. It swaps in
 * the cut look, destroys the spare pieces, tilts the kept pick and starts the move back. The
 * callback of the return move opens the base view and finishes the step.
 */
using UnityEngine;

public partial class SandwichSplitStepView< T > : RecipeStepView< T > where T :SandwichSplitRecipeStep
{
    /// <summary>
    /// If the recipe manager gives no Sandwich under this name, nothing moves and the step is not
    /// finished here.
    /// </summary>
    private const string SANDWICH_RECIPE_ITEM_NAME = "Sandwich";
    private const float SANDWICH_MOVE_TIME = 1.5f;
    private static readonly Vector3 COCKTAIL_PICK_ROTATION = new Vector3 (0, 0, 15);

    [SerializeField]
    private Transform m_OffScreenAnchor;

    /// <summary>
    /// Kept so the sandwich returns to the spot it left from.
    /// </summary>
    private Vector3 m_OriginalPosition;

    protected override void OnViewOpened()
    {
        Sandwich sandwich = RecipeManager.Instance.GetRecipeItem( SANDWICH_RECIPE_ITEM_NAME ) as Sandwich;
        if(sandwich != null)
        {
            m_OriginalPosition = sandwich.transform.position;
            // iTween calls oncomplete by name on the oncompletetarget and passes it
            // oncompleteparams, so renaming OnSandwichRemovedFromScreen breaks the chain.
            iTween.MoveTo( sandwich.gameObject, iTween.Hash ( "position",               m_OffScreenAnchor.position, 
                                                              "time",                   SANDWICH_MOVE_TIME,
                                                              "easetype",               iTween.EaseType.easeInOutQuad,
                                                              "oncomplete",             "OnSandwichRemovedFromScreen",
                                                              "oncompletetarget",       gameObject,
                                                              "oncompleteparams",       sandwich) );
        }
    }

    private void OnSandwichRemovedFromScreen( Sandwich sandwich )
    {
        if(sandwich != null)
        {
            sandwich.DestroyDuplicatedContent();
            sandwich.ApplySandwichMasks( true );
            DestroyExtraSandwichPieces( sandwich );
            RotateCocktailPick( sandwich, COCKTAIL_PICK_ROTATION );
            MoveSandwichBack( sandwich );
        }
    }

    private void DestroyExtraSandwichPieces( Sandwich sandwich )
    {
        if(sandwich != null)
        {
            // The top slice's Top, Left and Right pieces go, and so do the matching picks.
            // CocktailPickBottom is the only pick left, and it is the one tilted next.
            GameObject.Destroy ( sandwich.TopBreadSlice.Top.gameObject );
            GameObject.Destroy ( sandwich.TopBreadSlice.Left.gameObject );
            GameObject.Destroy ( sandwich.TopBreadSlice.Right.gameObject );

            GameObject.Destroy ( sandwich.CocktailPicks.CocktailPickTop );
            GameObject.Destroy ( sandwich.CocktailPicks.CocktailPickLeft );
            GameObject.Destroy ( sandwich.CocktailPicks.CocktailPickRight );
        }
    }

    private void MoveSandwichBack( Sandwich sandwich )
    {
        iTween.MoveTo( sandwich.gameObject, iTween.Hash ( "position",           m_OriginalPosition,
                                                          "time",               SANDWICH_MOVE_TIME,
                                                          "easetype",           iTween.EaseType.easeInOutQuad,
                                                          "oncomplete",         "OnSandwichReturnedToScreen",
                                                          "oncompletetarget",   gameObject,
                                                          "oncompleteparams",   sandwich) );
    }

    private void RotateCocktailPick( Sandwich sandwich, Vector3 rotation )
    {
        // Rotate adds the angle to the current rotation in local space, so each call tilts the
        // pick another 15 degrees about z.
        sandwich.CocktailPicks.CocktailPickBottom.transform.Rotate ( rotation );
    }

    private void OnSandwichReturnedToScreen()
    {
        base.OnViewOpened();
        OnStepFinish();
    }
}
