/*
 * Sends a recipe-tap telemetry event whenever the RecipeCardButton on the same object fires. It
 * observes the button only while this component is enabled.
 */
using UnityEngine;

/// <summary>
/// <para> Listener for card button taps </para>
/// </summary>
/// <remarks>
/// <para> Created 6/18/2014 </para>
/// </remarks>
public class RecipeCardButtonTelemetry : SubjectObserver
{
#region Member Objects

    private RecipeCardButton m_Button;

#endregion

#region MonoBehaivor

    private void Awake()
    {
        m_Button = GetComponent<RecipeCardButton>();
        // Without the button there is nothing to observe, so the component disables itself.
        if(m_Button == null)
        {
            Debug.LogWarning("No RecipeCardButton found.");
            enabled = false;
        }
    }

    private void OnEnable()
    {
        if(m_Button != null)
        {
            m_Button.RegisterObserver(this);
        }
    }

    private void OnDisable()
    {
        if(m_Button != null)
        {
            m_Button.UnregisterObserver(this);
        }
    }

#endregion

#region Observer

    public override void OnNotify (ISubject subject, object args)
    {
        // Reports only ButtonFire notifications from a UIButton, using this button's recipe name.
        if(subject is UIButton && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire)
        {
            Telemetry.RecipeTapped(m_Button.m_RecipeName);
        }
    }

#endregion
}
