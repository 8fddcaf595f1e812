using UnityEngine;

public class CustomRevealingCanvas : RevealingCanvas
{
	protected const string EVENT_CANVAS_COMPLETED = "CanvasCompleted";
	protected const string EVENT_CANVAS_TOUCHED_POSITION = "CanvasTouchPosition";
	
	[SerializeField] protected float m_FadeInSpeed = 2.00f;
	[SerializeField] protected bool m_FadeInAutoFill;
	[SerializeField] protected Renderer m_AutoFillCanvas;
	
	protected bool m_IsFadingIn;
	
	public Renderer AutoFillCanvas {
		get { return m_AutoFillCanvas; }
	}
	
	public bool IsAutoFillCanvasEnbled {
		get { return m_AutoFillCanvas.enabled; }
		set { m_AutoFillCanvas.enabled = value; }
	}

	protected override void Awake()
	{	
		base.Awake();
		
		if (m_AutoFillCanvas != null) {
			m_AutoFillCanvas.enabled = false;
		}
	}
	
	protected void Update()
	{
		if (m_IsFadingIn && m_AutoFillCanvas != null) {
			SetAlphaOfAutoFill(m_AutoFillCanvas.material.color.a + Time.deltaTime * m_FadeInSpeed);
		}
	}
	
	public override void Fill()
	{
		if (m_AutoFillCanvas != null) {
			if (m_FadeInAutoFill) {
				// start transparent and let the update function fade it in
				SetAlphaOfAutoFill(0.00f);
				m_IsFadingIn = true;
			}
			
			m_AutoFillCanvas.enabled = true;
		}
	}
	
	protected void SetAlphaOfAutoFill(float alphaValue)
	{
		if (alphaValue >= 1.00f) {
			alphaValue = 1.00f;
			
			if (m_IsFadingIn) {
				m_IsFadingIn = false;
				
				// done with fading in, fill the canvas itself
				if (m_Renderer != null && m_Renderer.material != null) {
					m_Renderer.material.mainTexture = Texture2D.whiteTexture;
				}
				
				// hide it so it doesn't intefere with actual reveal that will be started as a response to notifying observers of this event
				if (m_AutoFillCanvas != null) {
					m_AutoFillCanvas.enabled = false;
				}
				
				NotifyObservers(EVENT_CANVAS_COMPLETED);
			}
		}
		
		if (m_AutoFillCanvas != null && m_AutoFillCanvas.material != null) {
			Color currColour = m_AutoFillCanvas.material.color;
			m_AutoFillCanvas.material.color = new Color(currColour.r, currColour.g, currColour.b, alphaValue);
		}
	}
}
