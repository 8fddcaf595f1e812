/*
 * Shows the serialized background object while this component is enabled and hides it when the
 * component is disabled.
 */
using UnityEngine;

/// <summary>
/// Makes OnEnable and OnDisable also run in the editor, so the background toggles outside play mode
/// too.
/// </summary>
[ExecuteInEditMode]
public class SceneSetup : MonoBehaviour
{
    [SerializeField]
    protected GameObject           m_Background;

    protected virtual void OnDisable()
    {
        EnableBackground(false);
    }

    protected virtual void OnEnable()
    {
        EnableBackground(true);
    }

    protected virtual void EnableBackground(bool enabled)
    {
        if (m_Background != null)
        {
            m_Background.SetActive(enabled);
        }
    }
}
