/*
 * Tests of three touchable canvas types, driven by simulated touches at screen points. BuildCanvas
 * builds each canvas inactive, the test sets its extra fields, and the canvas is then activated.
 * One screen pixel, one world unit and one canvas pixel line up here: screen x 512 + d is world x
 * d, which is canvas column 50 + d. For example, screen x 482 is column 20.
 */
using System.Linq;
using TelraTia.Touches;
using UnityEngine;
using Xunit;

/// <summary>
/// The paint canvases, built as their scenes would build them: a canvas of 100 x 100 pixels on a quad of 100 x 100
/// world units at the screen's centre (screen 512, 384), painted with a white brush of 10 x 10 pixels.
/// </summary>
public class CanvasTests
{
	public CanvasTests()
	{
		TestGame.Reset();
		CameraManager.Init();
	}

	private static T BuildCanvas<T>() where T : TouchableCanvas
	{
		GameObject quad = new GameObject("Canvas");
		// The quad stays inactive so the canvas starts only once the test has finished setting its
		// fields.
		quad.SetActive(false);
		quad.transform.localScale = new Vector3(100, 100, 1);
		quad.AddComponent<BoxCollider>();
		T canvas = quad.AddComponent<T>();
		canvas.m_Renderer = quad.AddComponent<MeshRenderer>();
		canvas.m_CanvasSize = 100;
		canvas.BrushTexture = Texture2D.whiteTexture;
		canvas.BrushScale = 2.5f;
		return canvas;
	}

	/// <summary>
	/// A finger dragged across the canvas's middle from one world x to another.
	/// </summary>
	private static void Drag(float fromX, float toX)
	{
		// Begins, moves and ends one touch. The offsets are world x measured from the screen's
		// centre at 512.
		TestGame.Touch(512 + fromX, 384, TouchPhase.Began);
		TestGame.Touch(512 + toX, 384, TouchPhase.Moved);
		TestGame.Touch(512 + toX, 384, TouchPhase.Ended);
	}

	[Fact]
	public void ADragOverABrushVisualCanvasPaintsWhereTheFingerWentAndMovesItsBrush()
	{
		BrushVisualCanvas canvas = BuildCanvas<BrushVisualCanvas>();
		canvas.BrushVisual = new GameObject("Brush").transform;
		canvas.BrushVisual.gameObject.SetActive(false);
		canvas.gameObject.SetActive(true);

		TestGame.Touch(482, 384, TouchPhase.Began);
		TestGame.Touch(542, 384, TouchPhase.Moved);
		Assert.True(canvas.BrushVisual.gameObject.activeSelf);
		// The brush follows the last touch: screen x 542 is world x 30.
		Assert.Equal(new Vector3(30, 0, 0), canvas.BrushVisual.position);
		TestGame.Touch(542, 384, TouchPhase.Ended);
		Assert.False(canvas.BrushVisual.gameObject.activeSelf);

		// Stamps centred from pixel 20 to pixel 80 of row 50: columns 15 to 84, rows 45 to 54, white.
		Color[] pixels = canvas.CanvasTexture.GetPixels();
		// Indices of pixels with any alpha. Index i is column i % 100 and row i / 100.
		int[] painted = Enumerable.Range(0, pixels.Length).Where(i => pixels[i].a > 0).ToArray();
		Assert.Equal(70 * 10, painted.Length);
		Assert.All(painted, i => Assert.InRange(i % 100, 15, 84));
		Assert.All(painted, i => Assert.InRange(i / 100, 45, 54));
		Assert.All(painted, i => Assert.Equal(Color.white, pixels[i]));
	}

	[Fact]
	public void ARubbedRevealingCanvasRevealsTheShareTheFingerCoveredAndItsFadeInTellsItsObserversWhenComplete()
	{
		CustomRevealingCanvas canvas = BuildCanvas<CustomRevealingCanvas>();
		GameObject autoFill = new GameObject("AutoFill");
		TestGame.Set(canvas, "m_AutoFillCanvas", autoFill.AddComponent<MeshRenderer>());
		TestGame.Set(canvas, "m_FadeInAutoFill", true);
		InterfaceTests.RecordingObserver observer = new GameObject("Observer").AddComponent<InterfaceTests.RecordingObserver>();
		canvas.RegisterObserver(observer);
		canvas.gameObject.SetActive(true);

		Drag(-45, 45);
		// The drag goes from column 5 to column 95. Its 10 x 10 stamps cover columns 0 to 99 over
		// 10 rows, so 1000 of the 10,000 pixels are revealed, a ratio of 0.1.
		Assert.Equal(0.1f, canvas.RevealedRatio, 3);

		// Fill fades in the auto-fill. Observers hear nothing five frames in, then get exactly one
		// "CanvasCompleted", and the renderer ends on the white texture.
		canvas.Fill();
		Assert.True(canvas.IsAutoFillCanvasEnbled);
		TestGame.RunFrames(5);
		Assert.Empty(observer.Notified);
		TestGame.RunFrames(60);
		Assert.Equal(new object[] { "CanvasCompleted" }, observer.Notified);
		Assert.Same(Texture2D.whiteTexture, canvas.m_Renderer.material.mainTexture);
		Assert.False(canvas.IsAutoFillCanvasEnbled);
	}

	[Fact]
	public void TheEraserClearsWhereTheFingerWentAndADisabledCanvasTakesNoPaint()
	{
		LunchboxCanvas canvas = BuildCanvas<LunchboxCanvas>();
		canvas.gameObject.SetActive(true);
		Color red = new Color(1, 0, 0, 1);
		// The canvas is cleared to red, and an erase drag is made along row 50. Pixel (50, 50)
		// loses its alpha, while (50, 20) lies outside rows 45 to 54 and stays red.
		canvas.Clear(red);
		canvas.m_BrushMode = Canvas.eBrushMode.ERASE;
		Drag(-45, 45);
		Assert.Equal(0.0f, canvas.CanvasTexture.GetPixel(50, 50).a);
		Assert.Equal(red, canvas.CanvasTexture.GetPixel(50, 20));

		// Once disabled, the canvas ignores a blend drag, so the erased pixel stays clear.
		canvas.Disable();
		canvas.m_BrushMode = Canvas.eBrushMode.BLEND;
		Drag(-45, 45);
		Assert.Equal(0.0f, canvas.CanvasTexture.GetPixel(50, 50).a);
	}
}
