using UnityEngine;

/// <summary>
/// The layer of the lunch box's shape: the shape the player picked, made from its prefab
/// (Prefabs/LunchboxCustomization/LunchboxShapes/&lt;shape ID&gt;), whose mask the background and the drawing take on.
/// The recipe manager keeps the shape's ID as that of the lunch box made.
/// </summary>
public class ShapeLayer : LunchboxLayer
{
	#region Fields
	private const string LUNCHBOX_SHAPE_PATH = "Prefabs/LunchboxCustomization/LunchboxShapes";

	private LunchboxShape m_LunchboxShape;
	private string m_LunchboxName = string.Empty;
	#endregion

	#region Properties
	public LunchboxShape LunchboxShape
	{
		get { return m_LunchboxShape; }
	}

	/// <summary>
	/// The ID of the shape shown; empty before one is picked.
	/// </summary>
	public string LunchboxName
	{
		get { return m_LunchboxName; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the shape of the ID in place of the one shown.
	/// </summary>
	public void SwitchLunchboxShape(string shapeId)
	{
		if (string.IsNullOrEmpty(shapeId) || shapeId == m_LunchboxName)
		{
			return;
		}
		LunchboxShape shape = RecipeAssetsLoader.LoadAssetItem<LunchboxShape>(shapeId, LUNCHBOX_SHAPE_PATH);
		if (shape == null)
		{
			Debug.LogError("ShapeLayer: no lunch box shape " + shapeId);
			return;
		}
		if (m_LunchboxShape != null)
		{
			Destroy(m_LunchboxShape.gameObject);
		}
		m_LunchboxShape = shape;
		m_LunchboxName = shapeId;
		shape.transform.SetParent(transform, false);
		RecipeManager.Instance.m_LunchBoxID = shapeId;
		m_LunchboxManager.BackgroundLayer.OnShapeSet(shape.ShapeMask);
		m_LunchboxManager.DrawingLayer.OnShapeSet(shape.ShapeMask);
	}
	#endregion
}
