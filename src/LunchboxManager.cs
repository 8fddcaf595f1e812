using System;
using UnityEngine;

/// <summary>
/// The lunch box being made, a recipe item that goes from step to step: its layers (shape, background, drawing and
/// stickers), which it initialises, the background drawn over the drawing when the recipe manager says so; its lid,
/// opened and closed through its shape; its latch button, which calls back while it is enabled; its photos for the
/// gallery, which the recipe manager keeps; and the photo of the food put in it, which the school yard eats.
/// </summary>
public class LunchboxManager : RecipeItem
{
	#region Fields
	[SerializeField]
	private ShapeLayer m_ShapeLayer;

	[SerializeField]
	private BackgroundLayer m_BackgroundLayer;

	[SerializeField]
	private DrawingLayer m_DrawingLayer;

	[SerializeField]
	private StickerLayer m_StickerLayer;

	[SerializeField]
	private UIButton m_LatchButton;

	private Action m_OnLatchPressed;
	#endregion

	#region Properties
	public ShapeLayer ShapeLayer
	{
		get { return m_ShapeLayer; }
	}

	public BackgroundLayer BackgroundLayer
	{
		get { return m_BackgroundLayer; }
	}

	public DrawingLayer DrawingLayer
	{
		get { return m_DrawingLayer; }
	}

	public StickerLayer StickerLayer
	{
		get { return m_StickerLayer; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();
		m_ShapeLayer.InitializeLayer(this);
		m_BackgroundLayer.InitializeLayer(this);
		m_DrawingLayer.InitializeLayer(this);
		m_StickerLayer.InitializeLayer(this);

		if (RecipeManager.Instance.LunchBoxBackgroundOnTopOfDrawing)
		{
			Vector3 backgroundPosition = m_BackgroundLayer.transform.localPosition;
			Vector3 drawingPosition = m_DrawingLayer.transform.localPosition;
			m_BackgroundLayer.transform.localPosition = new Vector3(backgroundPosition.x, backgroundPosition.y, drawingPosition.z);
			m_DrawingLayer.transform.localPosition = new Vector3(drawingPosition.x, drawingPosition.y, backgroundPosition.z);
		}

		m_LatchButton.RegisterObserver(this);
		m_LatchButton.gameObject.SetActive(false);
	}
	#endregion

	#region IObserver
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_OnLatchPressed != null && m_LatchButton.IsFired(subject, args))
		{
			m_OnLatchPressed();
		}
	}
	#endregion

	#region Public Methods
	public void OpenLunchbox(Action onOpened, Action onUpdate)
	{
		m_ShapeLayer.LunchboxShape.OpenLunchbox(onOpened, onUpdate);
	}

	public void CloseLunchbox(Action onClosed, Action onUpdate)
	{
		m_ShapeLayer.LunchboxShape.CloseLunchbox(onClosed, onUpdate);
	}

	/// <summary>
	/// Shows the latch button, which calls onLatchPressed when pressed, or hides it.
	/// </summary>
	public void EnableLatchButton(bool isEnabled, Action onLatchPressed)
	{
		m_OnLatchPressed = onLatchPressed;
		m_LatchButton.gameObject.SetActive(isEnabled);
	}

	/// <summary>
	/// Takes the photos of the lunch box for the gallery through the photo camera (its prefab), placed over the lunch
	/// box: the surface without the stickers and the stickers alone, each at full size (the screenshot's) and as a
	/// thumbnail; the glitter is the drawing's glitter mask. The recipe manager keeps them.
	/// </summary>
	public void TakePhotos()
	{
		Camera photoCamera = LoadPhotoCamera(transform.position);
		if (photoCamera == null)
		{
			return;
		}
		RecipeManager recipeManager = RecipeManager.Instance;

		m_StickerLayer.gameObject.SetActive(false);
		recipeManager.m_LunchBoxSurface = TakePhoto(photoCamera, false);
		recipeManager.m_LunchBoxSurfaceThumbnail = TakePhoto(photoCamera, true);
		m_StickerLayer.gameObject.SetActive(true);

		ShowSurface(false);
		recipeManager.m_LunchBoxSurfaceStickers = TakePhoto(photoCamera, false);
		recipeManager.m_LunchBoxSurfaceThumbnailStickers = TakePhoto(photoCamera, true);
		ShowSurface(true);

		recipeManager.m_LunchBoxSurfaceGlitter = m_DrawingLayer.GlitterMaskCanvas.CanvasTexture;
		Destroy(photoCamera.gameObject);
	}

	/// <summary>
	/// Takes the photo of the food going into the lunch box through the photo camera placed over it, at the
	/// screenshot's size, and saves it as the picture of the recipe's food that the school yard eats.
	/// </summary>
	public void SaveFoodPhoto(RecipeItem food)
	{
		Camera photoCamera = LoadPhotoCamera(food.transform.position);
		if (photoCamera == null)
		{
			return;
		}
		GenericFunctions.SaveTexture(GameConstants.DIRECTORY_OF_FOOD_EATING_IMAGES, RecipeManager.Instance.Recipe.RecipeName, TakePhoto(photoCamera, false));
		Destroy(photoCamera.gameObject);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The photo camera (its prefab) placed over the position; null, with an error, when there is none.
	/// </summary>
	private static Camera LoadPhotoCamera(Vector3 position)
	{
		Camera photoCamera = RecipeAssetsLoader.LoadAssetItem<Camera>(GameConstants.PHOTO_CAMERA_PREFAB_PATH);
		if (photoCamera == null)
		{
			Debug.LogError("LunchboxManager: no photo camera at " + GameConstants.PHOTO_CAMERA_PREFAB_PATH);
			return null;
		}
		photoCamera.transform.position = new Vector3(position.x, position.y, photoCamera.transform.position.z);
		return photoCamera;
	}

	private void ShowSurface(bool isShown)
	{
		m_ShapeLayer.gameObject.SetActive(isShown);
		m_BackgroundLayer.gameObject.SetActive(isShown);
		m_DrawingLayer.gameObject.SetActive(isShown);
	}

	/// <summary>
	/// A photo of the screenshot's size, or of the thumbnail's height with the screenshot's aspect.
	/// </summary>
	private static Texture2D TakePhoto(Camera photoCamera, bool isThumbnail)
	{
		Vector2 size = GameConstants.SCREENSHOT_ASPECT;
		if (isThumbnail)
		{
			size = size * (GameConstants.THUMBNAIL_PHOTO_HEIGHT / size.y);
		}
		return ImageFileManager.RenderToTexture(photoCamera, (int)size.x, (int)size.y, null, true, true);
	}
	#endregion
}
