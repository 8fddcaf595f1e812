using UnityEngine;

/// <summary>
/// A canvas that is revealed where it is rubbed: the brush lays its colour where the finger goes, and the share
/// of the canvas so covered is the share revealed. Fill reveals it all at once.
/// </summary>
public class RevealingCanvas : TouchableCanvas
{
	#region Constants
	// A pixel counts as revealed from this alpha up.
	private const float REVEALED_ALPHA = 0.5f;
	#endregion

	#region Properties
	/// <summary>
	/// The share of the canvas revealed, from 0 to 1.
	/// </summary>
	public float RevealedRatio
	{
		get
		{
			Color[] pixels = CanvasTexture.GetPixels();
			int revealed = 0;
			foreach (Color pixel in pixels)
			{
				if (pixel.a >= REVEALED_ALPHA)
				{
					revealed++;
				}
			}
			return pixels.Length == 0 ? 0.0f : (float)revealed / pixels.Length;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Reveals the whole canvas in the brush colour.
	/// </summary>
	public virtual void Fill()
	{
		Clear(BrushColor);
	}
	#endregion
}
