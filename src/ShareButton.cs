using UnityEngine;

/// <summary>
/// Class for Share Buttons on the Final Share Screen.
/// </summary>
public class ShareButton : OffSetUIButton
{
    // enums:
    /// <summary>
    /// Enum types for the type of Share Button.
    /// </summary>
    public enum eButtonType
    {
        DOWNLOAD
    }


    // PROPERTIES: ----------------------------------------------------------------

    public eButtonType Button
    {
        get { return this.m_Button; }
    }


    // FIELDS: --------------------------------------------------------------------

    [SerializeField]
    private eButtonType m_Button = eButtonType.DOWNLOAD;

    [SerializeField]
    private MeshRenderer m_DisabledOverlay = null;


    //PUBLIC METHODS: -----------------------------------------------------------------------------

    public void ToggleButtonActive(bool isActive = true)
    {
        this.SetEnabled(isActive);

        if (this.m_DisabledOverlay != null)
        {
            this.m_DisabledOverlay.enabled = !isActive;
        }
    }
}
