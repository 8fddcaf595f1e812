using UnityEngine;

/// <summary>
/// A texture that a brush paints, shown on a renderer. The brush is a texture stamped at a scale and tinted with
/// the brush colour; it blends its colour over the canvas or erases the canvas where its alpha lies. The
/// renderer's shader has three modes (plain colours, heart, glitter) with the colours that the callers give it.
/// A subject, for the canvases that tell observers how they come along.
/// </summary>
public class Canvas : Subject
{
	#region Enums
	public enum eBrushMode
	{
		BLEND,
		ERASE
	}
	#endregion

	#region Constants
	private const string COLORS_MODE_SHADER = "Canvas/Colors";
	private const string HEART_MODE_SHADER = "Canvas/Heart";
	private const string GLITTER_MODE_SHADER = "Canvas/Glitter";
	private const string MAIN_COLOR_PROPERTY = "_Color";
	private const string BASE_COLOR_PROPERTY = "_BaseColor";
	private const string OUTLINE_COLOR_PROPERTY = "_OutlineColor";
	// The gap between two stamps of a stroke, as a share of the stamp's width.
	private const float STAMP_SPACING = 0.25f;
	#endregion

	#region Fields
	/// <summary>
	/// The renderer that shows the canvas texture as its main texture.
	/// </summary>
	public Renderer m_Renderer;

	/// <summary>
	/// Width and height in pixels of the texture that the canvas makes for itself.
	/// </summary>
	public int m_CanvasSize = 256;

	public eBrushMode m_BrushMode = eBrushMode.BLEND;

	[SerializeField]
	protected Texture2D m_BrushTexture;

	[SerializeField]
	protected float m_BrushScale = 1.0f;

	[SerializeField]
	protected Color m_BrushColor = Color.white;

	private Texture2D m_CanvasTexture;
	#endregion

	#region Properties
	public Texture2D BrushTexture
	{
		get { return m_BrushTexture; }
		set { m_BrushTexture = value; }
	}

	/// <summary>
	/// Canvas pixels a brush pixel covers.
	/// </summary>
	public float BrushScale
	{
		get { return m_BrushScale; }
		set { m_BrushScale = value; }
	}

	public Color BrushColor
	{
		get { return m_BrushColor; }
		set { m_BrushColor = value; }
	}

	/// <summary>
	/// The painted texture; setting it shows it on the renderer.
	/// </summary>
	public Texture2D CanvasTexture
	{
		get { return m_CanvasTexture; }
		set
		{
			m_CanvasTexture = value;
			if (m_Renderer != null)
			{
				m_Renderer.material.mainTexture = value;
			}
		}
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_CanvasTexture == null)
		{
			CanvasTexture = CreateCanvasTexture(m_CanvasSize, m_CanvasSize, true);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// A blank texture for a canvas (transparent when it has an alpha channel, else black).
	/// </summary>
	public static Texture2D CreateCanvasTexture(int width, int height, bool hasAlpha)
	{
		return new Texture2D(width, height, hasAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24, false);
	}

	/// <summary>
	/// Makes the canvas transparent.
	/// </summary>
	public void Clear()
	{
		Clear(Color.clear);
	}

	/// <summary>
	/// Fills the whole canvas with a colour.
	/// </summary>
	public void Clear(Color color)
	{
		Color[] pixels = new Color[m_CanvasTexture.width * m_CanvasTexture.height];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = color;
		}
		m_CanvasTexture.SetPixels(pixels);
		m_CanvasTexture.Apply();
	}

	public void SetColorsModeShader()
	{
		SetShader(COLORS_MODE_SHADER);
	}

	public void SetHeartModeShader()
	{
		SetShader(HEART_MODE_SHADER);
	}

	public void SetGlitterModeShader()
	{
		SetShader(GLITTER_MODE_SHADER);
	}

	/// <summary>
	/// Gives the shader its main and base colours.
	/// </summary>
	public void SetColors(Color mainColor, Color baseColor)
	{
		m_Renderer.material.SetColor(MAIN_COLOR_PROPERTY, mainColor);
		m_Renderer.material.SetColor(BASE_COLOR_PROPERTY, baseColor);
	}

	/// <summary>
	/// Gives the shader its main, base and outline colours.
	/// </summary>
	public void SetColors(Color mainColor, Color baseColor, Color outlineColor)
	{
		SetColors(mainColor, baseColor);
		m_Renderer.material.SetColor(OUTLINE_COLOR_PROPERTY, outlineColor);
	}
	#endregion

	#region Painting
	/// <summary>
	/// Paints a stroke from one point of the texture to another (0 to 1 across and up it): brush stamps close
	/// enough to make a line; a stroke of one point is one stamp.
	/// </summary>
	protected void PaintStroke(Vector2 from, Vector2 to)
	{
		if (m_BrushTexture == null || m_CanvasTexture == null)
		{
			return;
		}
		Vector2 start = new Vector2(from.x * m_CanvasTexture.width, from.y * m_CanvasTexture.height);
		Vector2 end = new Vector2(to.x * m_CanvasTexture.width, to.y * m_CanvasTexture.height);
		float spacing = Mathf.Max(1.0f, m_BrushTexture.width * m_BrushScale * STAMP_SPACING);
		int steps = Mathf.CeilToInt(Vector2.Distance(start, end) / spacing);
		for (int i = 0; i <= steps; i++)
		{
			Stamp(steps == 0 ? start : Vector2.Lerp(start, end, (float)i / steps));
		}
		m_CanvasTexture.Apply();
	}

	/// <summary>
	/// Stamps the brush centred on a pixel position of the canvas.
	/// </summary>
	private void Stamp(Vector2 center)
	{
		int width = Mathf.Max(1, Mathf.RoundToInt(m_BrushTexture.width * m_BrushScale));
		int height = Mathf.Max(1, Mathf.RoundToInt(m_BrushTexture.height * m_BrushScale));
		int left = Mathf.RoundToInt(center.x - width * 0.5f);
		int bottom = Mathf.RoundToInt(center.y - height * 0.5f);
		for (int y = Mathf.Max(0, bottom); y < Mathf.Min(m_CanvasTexture.height, bottom + height); y++)
		{
			for (int x = Mathf.Max(0, left); x < Mathf.Min(m_CanvasTexture.width, left + width); x++)
			{
				Color brush = m_BrushTexture.GetPixel((x - left) * m_BrushTexture.width / width, (y - bottom) * m_BrushTexture.height / height) * m_BrushColor;
				m_CanvasTexture.SetPixel(x, y, Apply(m_CanvasTexture.GetPixel(x, y), brush));
			}
		}
	}

	/// <summary>
	/// A canvas pixel under a brush pixel: the brush colour laid over it, or the pixel less the brush's alpha.
	/// </summary>
	private Color Apply(Color canvas, Color brush)
	{
		if (m_BrushMode == eBrushMode.ERASE)
		{
			return new Color(canvas.r, canvas.g, canvas.b, canvas.a * (1.0f - brush.a));
		}
		float alpha = brush.a + canvas.a * (1.0f - brush.a);
		if (alpha <= 0.0f)
		{
			return canvas;
		}
		Color color = (brush * brush.a + canvas * (canvas.a * (1.0f - brush.a))) / alpha;
		color.a = alpha;
		return color;
	}

	private void SetShader(string shaderName)
	{
		m_Renderer.material.shader = Shader.Find(shaderName);
	}
	#endregion
}
