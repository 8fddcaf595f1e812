/*
 * Shows the lunchbox's background. It keeps the name of the chosen background and hides the
 * renderer for the default "Empty" choice; for any other choice it loads the matching texture from
 * Resources and sets its tiling, and a shape mask set separately clips it.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class BackgroundLayer : LunchboxLayer {
    private const string BACKGROUND_PATH = "Textures/LunchboxBackgrounds/";
    private const string DEFAULT_BACKGROUND = "Empty";
    private const string BLUE_LINE_BACKGROUND_STRING = "BlueLineBackgroundTile";

    [SerializeField]
    private AudioClip m_BackgroundSelectedSFX;

    [SerializeField]
    private MeshRenderer m_BackgroundMeshRenderer;

    private String m_BackgroundName = string.Empty;

    public String BackgroundName {
        get {
            return m_BackgroundName;
        }
    }

    public override void InitializeLayer(LunchboxManager lunchboxManagerParent) {
        base.InitializeLayer(lunchboxManagerParent);

        // Stays hidden until SwitchBackground picks a background other than the default.
        m_BackgroundMeshRenderer.enabled = false;
    }

    public void SwitchBackground(string newBackgroundID) {
        // Null or empty IDs, recipe IDs and the background already shown are ignored, so the sound
        // plays only on a real change; because the name starts empty, a first switch to "Empty"
        // still counts as a change.
        if (!string.IsNullOrEmpty(newBackgroundID) && !m_BackgroundName.Equals(newBackgroundID) && !GenericFunctions.IsRecipe(newBackgroundID)) {
            if (null != m_BackgroundSelectedSFX) {
                AudioManager.Instance.PlaySFX(m_BackgroundSelectedSFX);
            }
            m_BackgroundName = newBackgroundID;
            if (m_BackgroundName.Equals(DEFAULT_BACKGROUND)) {
                m_BackgroundMeshRenderer.enabled = false;
            } else {
                m_BackgroundMeshRenderer.enabled = true;
                // The path is the folder plus the ID, so ID "X" loads
                // "Textures/LunchboxBackgrounds/X"; the blue line tile then repeats 1 by 3, and
                // every other texture repeats 4 by 3.
                m_BackgroundMeshRenderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load(BACKGROUND_PATH + m_BackgroundName));
                if (m_BackgroundName == BLUE_LINE_BACKGROUND_STRING) {
                    m_BackgroundMeshRenderer.material.mainTextureScale = new Vector2(1, 3);
                } else {
                    m_BackgroundMeshRenderer.material.mainTextureScale = new Vector2(4, 3);
                }
            }
        }
    }

    public void OnShapeSet(Texture2D shapeMask) {
        m_BackgroundMeshRenderer.material.SetTexture("_SrcTex", shapeMask);
    }
}
