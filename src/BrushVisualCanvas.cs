using UnityEngine;

/// <summary>
/// Extended version of TouchableCanvas that supports brush visual.
/// </summary>
public class BrushVisualCanvas : TouchableCanvas
{
    public BrushVisualCanvas() : base() { }
    
    /// <summary>
    /// Brush visual transform that will be controlled by touch
    /// </summary>
    public Transform BrushVisual { get; set; }
    
    public override bool OnTouchBegan(TouchEvent evt)
    {
        if (BrushVisual != null && IsEnabled)
        {
            BrushVisual.gameObject.SetActive(true);
            UpdateBrushPosition(evt);
        }
        return base.OnTouchBegan(evt);
    }
    
    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);
        UpdateBrushPosition(evt);
    }
    
    public override void OnTouchEnded(TouchEvent evt)
    {
        base.OnTouchEnded(evt);
        if (BrushVisual != null && IsEnabled)
        {
            BrushVisual.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Update brush visual position based on touch position
    /// </summary>
    protected virtual void UpdateBrushPosition(TouchEvent evt)
    {
        if (BrushVisual != null && IsEnabled)
        {
            Vector3 worldPos = CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);
            worldPos.z = BrushVisual.position.z;
            BrushVisual.position = worldPos;
        }
    }
}
