/*
 * Drives the drawable part of the lunchbox with two canvases kept in step. The main canvas takes
 * the colour, shader and brush, while the glitter mask canvas shares the same brush and shape
 * mask, blends only in glitter mode and erases otherwise. Both canvases get empty textures on the
 * first Update after Start. Picking a colour sets the brush colour and records the polish type,
 * then a per-type mode sets the shader, colours and brush.
 */
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// This layer contains the logic and sprites that makes a fully drawable layer
/// </summary>
public class DrawingLayer : LunchboxLayer {
    private const string CANVAS_MASK_PROPERTY = "_SrcTex";
    private const string ERASER_ITEM_ID = "Eraser";

    [SerializeField]
    private AudioClip m_ColourSelectedSFX;
    
    [SerializeField]
    private LunchboxCanvas m_Canvas;
    
    [SerializeField]
    private LunchboxCanvas m_GlitterMaskCanvas;

    [SerializeField]
    private Texture2D m_MatteBrush;

    [SerializeField]
    private Texture2D m_GlitterBrush;

    [SerializeField]
    private Texture2D m_HeartBrush;

    /// <summary>
    /// Brush scale used by every mode and by the eraser.
    /// </summary>
    private float DEFAULT_BRUSH_SIZE = 0.6f;
    
    public LunchboxCanvas DrawingCanvas {
        get {
            return m_Canvas;
        }
    }

    public LunchboxCanvas GlitterMaskCanvas {
        get {
            return m_GlitterMaskCanvas;
        }
    }   

    private ColorScrollDataItem.eNailPolishType m_NailPolishMode;

    /// <summary>
    /// Set in Start and cleared by the first Update, so the canvas textures are created once, one
    /// frame after Start.
    /// </summary>
    private bool m_InitializeCanvas;

    protected virtual void Start() {
        m_InitializeCanvas = true;
    }

    protected virtual void Update() {
        if (m_InitializeCanvas) {
            m_InitializeCanvas = false;
            CreateEmptyCanvas();
        }
    }

    public void OnShapeSet(Texture2D shapeMask) {
        m_Canvas.m_Renderer.material.SetTexture(CANVAS_MASK_PROPERTY, shapeMask);
        m_GlitterMaskCanvas.m_Renderer.material.SetTexture(CANVAS_MASK_PROPERTY, shapeMask);
    }

    public void ActivateGlitter() {
        m_GlitterMaskCanvas.IsEnabled = true;
    }

    public void DeactivateGlitter() {
        m_GlitterMaskCanvas.IsEnabled = false;
    }

    public void OnColourSelected(ColorScrollDataItem colorDataItem, bool doNotPlaySFX = false, bool feedbackUpdate = true) {
        if ((string.IsNullOrEmpty(colorDataItem.m_ItemId)) && !GenericFunctions.IsRecipe(colorDataItem.m_ItemId)) {
            return;
        }

        if (!doNotPlaySFX && null != m_ColourSelectedSFX) {
            AudioManager.Instance.PlaySFX(m_ColourSelectedSFX);
        }

        if (colorDataItem.m_ItemId == ERASER_ITEM_ID) {
            OnEraserSelected();
        } else {
            m_Canvas.m_ColorID = colorDataItem.m_ItemId;
            m_Canvas.m_BrushMode = Canvas.eBrushMode.BLEND;

            Color newMainColor = colorDataItem.MainColor;
            // Items whose data isn't initialised fall back to the game palette. The ID is cut at
            // "Glitter", so "PinkGlitter" looks up "Pink", and the palette's base colour is used
            // when that key exists; otherwise MainColor stays.
            if (!colorDataItem.IsDataInitialized) {
                string type = colorDataItem.m_ItemId;
                if (colorDataItem.m_ItemId.Contains("Glitter")) {
                    type = colorDataItem.m_ItemId.Substring(0, colorDataItem.m_ItemId.IndexOf("Glitter"));
                }
                if (GameConstants.GAME_COLORS.ContainsKey(type)) {
                    ColorPalette gameColorData = GameConstants.GAME_COLORS[type];
                    newMainColor = gameColorData.m_ColourBase;
                }
            }
            m_Canvas.BrushColor = newMainColor;

            SetColouringMode(colorDataItem.NailPolishType);

            // Glitter and heart modes replace the brush colour with white and hand the item's
            // colours to the shader, while matte keeps the colour set above. Any other type
            // matches no case, so the shader and brush stay as the last mode left them.
            switch (m_NailPolishMode) {
                case ColorScrollDataItem.eNailPolishType.GLITTER:
                    GlitterMode(colorDataItem);
                    break;

                case ColorScrollDataItem.eNailPolishType.HEART:
                    HeartMode(colorDataItem);
                    break;

                case ColorScrollDataItem.eNailPolishType.MATTE:
                    MatteMode();
                    break;
            }
        }
    }

    /// <summary>
    /// Both canvases get the same brush and scale, so a stroke covers the same area on each.
    /// </summary>
    public void SetBrush(Texture2D brushTexture, float brushScale) {
        m_Canvas.BrushTexture = brushTexture;
        m_GlitterMaskCanvas.BrushTexture = brushTexture;

        m_Canvas.BrushScale = brushScale;
        m_GlitterMaskCanvas.BrushScale = brushScale;
    }

    private void CreateEmptyCanvas() {
        SetEmptyCanvas(m_Canvas);
        SetEmptyCanvas(m_GlitterMaskCanvas);
    }

    private void OnEraserSelected() {
        // The colour ID becomes the mode's name, "ERASE". Both canvases then erase with the matte
        // brush.
        m_Canvas.m_ColorID = Canvas.eBrushMode.ERASE.ToString();
        m_Canvas.m_BrushMode = Canvas.eBrushMode.ERASE;
        m_Canvas.SetColorsModeShader();

        m_GlitterMaskCanvas.m_BrushMode = Canvas.eBrushMode.ERASE;
        SetBrush(m_MatteBrush, DEFAULT_BRUSH_SIZE);
    }

    private void SetColouringMode(ColorScrollDataItem.eNailPolishType nailPolishType) {
        m_NailPolishMode = nailPolishType;
    }

    private void SetEmptyCanvas(TouchableCanvas canvas) {
        // The texture is square, m_CanvasSize on each side, and is cleared right after it is
        // created.
        canvas.CanvasTexture = Canvas.CreateCanvasTexture(canvas.m_CanvasSize, canvas.m_CanvasSize, true);
        canvas.Clear();
    }

    private void HeartMode(ColorScrollDataItem colorDataItem) {
        // The glitter mask canvas erases under heart strokes, so these strokes clear the mask
        // where they land.
        m_GlitterMaskCanvas.m_BrushMode = Canvas.eBrushMode.ERASE;

        m_Canvas.BrushColor = Color.white;
        m_Canvas.SetHeartModeShader();
        m_Canvas.SetColors(Color.white, colorDataItem.ShaderBaseColor, colorDataItem.ShaderOutlineColor);
        SetBrush(m_HeartBrush, DEFAULT_BRUSH_SIZE);
    }

    private void MatteMode() {
        m_GlitterMaskCanvas.m_BrushMode = Canvas.eBrushMode.ERASE;
        m_Canvas.SetColorsModeShader();
        SetBrush(m_MatteBrush, DEFAULT_BRUSH_SIZE);
    }

    private void GlitterMode(ColorScrollDataItem colorDataItem) {
        // Only this mode blends into the glitter mask canvas; heart and matte modes erase it.
        m_GlitterMaskCanvas.m_BrushMode = Canvas.eBrushMode.BLEND;

        m_Canvas.BrushColor = Color.white;
        m_Canvas.SetGlitterModeShader();
        m_Canvas.SetColors(Color.white, colorDataItem.ShaderBaseColor, colorDataItem.ShaderOutlineColor);
        SetBrush(m_GlitterBrush, DEFAULT_BRUSH_SIZE);
    }
}
