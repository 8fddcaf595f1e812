/*
 * A UI button with a recipe name; SpritesToFade searches its close button's sprites afresh on each
 * access.
 */
using UnityEngine;

public class RecipeCardButton : UIButton
{
    public string m_RecipeName;
    public UIButton m_CloseButton;

    public LandanoSprite[] SpritesToFade
    {
        get { return m_CloseButton.gameObject.GetComponentsInChildren<LandanoSprite>();  }
    }
}
