using UnityEngine;

/// <summary>
/// The soup as the school yard drinks it: its liquid in the colour the soup was made, its toppings on their anchor,
/// its thermos. While drinking is enabled, each tap on it is a sip that drains the liquid's colour by a share; it
/// tells its observers after each sip, and is completed once the sips have drunk it all. Colouring the liquid fills
/// it again.
/// </summary>
public class LunchboxDrinkingItem : Subject, ITouchable
{
	#region Fields
	/// <summary>
	/// The recipe whose drink this is.
	/// </summary>
	public string m_RecipeName = string.Empty;

	[SerializeField]
	private Renderer m_LiquidRenderer;

	[SerializeField]
	private Transform m_ToppingsAnchor;

	[SerializeField]
	private LandanoSprite m_SoupThermos;

	/// <summary>
	/// The sips that drink the whole liquid.
	/// </summary>
	[SerializeField]
	private int m_Sips = 4;

	private Color m_LiquidColor;
	private int m_SipsTaken;
	private bool m_IsDrinkingEnabled;
	private TouchableComponent m_TouchableComponent;
	#endregion

	#region Properties
	/// <summary>
	/// The colour of the full liquid.
	/// </summary>
	public Color LiquidColor
	{
		get { return m_LiquidColor; }
	}

	public Transform ToppingsAnchor
	{
		get { return m_ToppingsAnchor; }
	}

	public LandanoSprite SoupThermos
	{
		get { return m_SoupThermos; }
	}

	public bool IsCompleted
	{
		get { return m_SipsTaken >= m_Sips; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Lowest);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Fills the liquid in the colour.
	/// </summary>
	public void ColorBowlLiquid(Color color)
	{
		m_LiquidColor = color;
		m_SipsTaken = 0;
		m_LiquidRenderer.material.color = color;
	}

	/// <summary>
	/// Shows the toppings laid on the toppings anchor.
	/// </summary>
	public void SetToppings()
	{
		m_ToppingsAnchor.gameObject.SetActive(true);
	}

	public void EnableDrinking(bool isEnabled)
	{
		m_IsDrinkingEnabled = isEnabled;
	}
	#endregion

	#region ITouchable
	public bool OnTouchBegan(TouchEvent evt)
	{
		return m_IsDrinkingEnabled && !IsCompleted;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
	}

	/// <summary>
	/// A sip: the liquid loses its share of colour, and the observers are told.
	/// </summary>
	public void OnTouchEnded(TouchEvent evt)
	{
		m_SipsTaken++;
		float left = 1.0f - (float)m_SipsTaken / m_Sips;
		m_LiquidRenderer.material.color = new Color(m_LiquidColor.r, m_LiquidColor.g, m_LiquidColor.b, m_LiquidColor.a * left);
		NotifyObservers();
	}
	#endregion
}
