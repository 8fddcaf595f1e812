/*
 * Stacks ingredient layers as children of this object, placing each new one on the highest earlier
 * layer that has a BoxCollider. Layers come and go only through the special-ingredient added and
 * removed handlers. Placement reads collider tops. When a top passes m_MaxLayer's height, the
 * shared m_IsTopReached flag is set, and from then on later layers are emptied instead of placed.
 * IsExceedingOnAdd checks a height against the same limit in advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngredientLayerController : MonoBehaviour
{
	public IngredientLayerController()
	: base()
	{
	}
	
	//--------------------------------------
	// DESTRUCTORS
	//--------------------------------------
	
	private void OnDestroy()
	{
		Reset();
		m_Layers = null;
	}
	
	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------
	
	private void Reset()
	{
		if (m_Layers != null)
		{
			m_Layers.Clear();
		}
		
		m_IsTopReached = false;
	}
	
	/// <summary>
	/// Takes the last layer even if it has no BoxCollider; with no layers it falls back to
	/// m_MinLayer's position.
	/// </summary>
	public Vector3 GetLastLayerPosition()
	{
		if (m_Layers.Count > 0)
		{
			return m_Layers[m_Layers.Count-1].transform.position;
		}
		
		// Return the position of the layer controller
		return m_MinLayer.position;
	}
	
	public bool IsExceedingOnAdd(float layerHeight)
	{
		// Adds layerHeight to the current collider top, e.g. a top of 3.5 plus 1.0 against a limit
		// of 4.0 gives true; once the top is reached this returns true for any height.
		bool isExceedingMaxLayer = GetLayersHeight() + layerHeight > m_MaxLayer.transform.position.y;
		
		return m_IsTopReached || isExceedingMaxLayer;
	}
	
	private float GetLayersHeight()
	{
		// The result is the world y of the highest collider layer's top: its position plus half
		// the collider height plus the collider's centre offset, or 0 when no layer has a
		// collider.
		IngredientLayer lastLayer = GetLastLayerContainingCollider();
		
		if (lastLayer != null)
		{
			BoxCollider lastCollider = lastLayer.GetComponent<BoxCollider>();
			float ingredienType1Final = lastLayer.transform.position.y + lastCollider.size.y / 2f + lastCollider.center.y;
			
			return ingredienType1Final;
		}
		else
		{
			return 0.0f;
		}
	}
	
	public void HideLayers(float ratio = 0.0f)
	{
		foreach (IngredientLayer layer in m_Layers)
		{
			layer.Hide(ratio);
		}
	}
	
	public void ShowLayers()
	{
		foreach (IngredientLayer layer in m_Layers)
		{
			layer.Show();
		}
	}
	
	public void OnSpecialIngredientAdded(SpecialIngredient specialIngredient)
	{
		if (specialIngredient != null)
		{
			if (specialIngredient is IngredientLayer)
			{
				AddLayer(specialIngredient as IngredientLayer);
			}
		}
	}
	
	public void OnSpecialIngredientRemoved(SpecialIngredient specialIngredient)
	{
		if (specialIngredient != null)
		{
			if (specialIngredient is IngredientLayer)
			{
				RemoveLayer(specialIngredient as IngredientLayer);
			}
		}
	}
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
	private void AddLayer(IngredientLayer layer)
	{
		if (layer != null)
		{
			// Add into our list
			m_Layers.Add(layer);
			
			// Re-parent
			layer.transform.parent 		= transform;
			
			// Position the layer
			PositionLastLayer();
			
			// Trigger drop event
			layer.OnDropped();
		}
	}
	
	private void RemoveLayer(IngredientLayer layer)
	{
		if (m_Layers.Contains(layer))
		{
			// Only shrinks the list; the other layers keep their positions and m_IsTopReached
			// stays as it was.
			m_Layers.Remove(layer);
		}
	}
	
	private void CheckReachedTop()
	{
		float ingredientsTotalHeight = GetLayersHeight();
		
		if (ingredientsTotalHeight > m_MaxLayer.transform.position.y)
		{
			m_IsTopReached = true;
			IngredientLayer lastLayer = GetLastLayerContainingCollider();
			
			// The layer that crossed the limit stays in the list with its content removed.
			lastLayer.RemoveContent();
		}
	}
	
	private IngredientLayer GetLastLayerContainingCollider(int startingFromIndex = -1)
	{
		// -1 means start at the end; the scan walks down to the first layer with a BoxCollider and
		// returns null if none has one.
		if (startingFromIndex == -1)
		{
			startingFromIndex = m_Layers.Count - 1;
		}
		
		for (int i = startingFromIndex; i >= 0; --i)
		{
			BoxCollider layerCollider = m_Layers[i].gameObject.GetComponent<BoxCollider>();
			if (layerCollider != null)
				return m_Layers[i] as IngredientLayer;
		}
		
		return null;
	}
	
	private void PositionLastLayer()
	{
		Vector3 newLayerPos = m_MinLayer.position;
		IngredientLayer lastLayer = m_Layers.Count > 0 ? m_Layers[m_Layers.Count - 1] : null;
		// A lone layer rests on m_MinLayer's y; in z, each layer steps back m_LayerDepthOffset for
		// every layer listed before it.
		if (!m_IsTopReached && lastLayer != null)
		{
			BoxCollider lastCollider = lastLayer.GetComponent<BoxCollider>();
			// Height of the pivot above the collider bottom, so adding it to a surface height
			// rests the collider on that surface.
			float relativeDepthOffset = lastCollider != null ? lastCollider.size.y / 2f - lastCollider.center.y : 0f;
			IngredientLayer underlyingLayer = m_Layers.Count > 1 ? GetLastLayerContainingCollider(m_Layers.Count - 2) : null;
			// Check if there is an existing layer beneath
			if (underlyingLayer != null)
			{
				BoxCollider underlyingCollider = underlyingLayer.GetComponent<BoxCollider>();
				float ingredienType1Final = underlyingLayer.transform.position.y + underlyingCollider.size.y / 2f + underlyingCollider.center.y;
				
				newLayerPos = new Vector3(newLayerPos.x, ingredienType1Final, newLayerPos.z);
				
				// Handle overlap factor
				float offsetDepth = underlyingCollider.size.y * m_LayerOverlapFactor;
				
				// Sinks the layer into the one below by the overlap fraction of that layer's
				// height, unless that depth is at least the new layer's height; e.g. lower height
				// 1 and factor 0.2 put a height-2 layer with centre 0 on a top of 2.5 at 2.5 + 1 -
				// 0.2 = 3.3.
				if (lastCollider != null && offsetDepth < lastCollider.size.y)
				{
					relativeDepthOffset -= offsetDepth;
				}
			}
			
			// Apply layer position
			lastLayer.transform.position = new Vector3(	newLayerPos.x,
			                                         	newLayerPos.y + relativeDepthOffset,
			                                          	newLayerPos.z - m_LayerDepthOffset * (m_Layers.Count-1));
			
			CheckReachedTop();
		}
		else if (lastLayer != null)
		{
			// Past the top, new layers are kept in the list but emptied and left unplaced.
			lastLayer.RemoveContent();
		}
	}
	
	//--------------------------------------
	// INSPECTOR VARIABLES
	//--------------------------------------
	
	[SerializeField]
	private Transform m_MaxLayer;
	/// <summary>
	/// m_MaxLayer's world y is the fill limit.
	/// </summary>
	[SerializeField]
	private Transform m_MinLayer;
	
	/// <summary>
	/// List of layers
	/// </summary>
	[SerializeField]
	private List<IngredientLayer> m_Layers = new List<IngredientLayer>();
	
	[SerializeField]
	private float m_LayerDepthOffset = 0.5f;
	
	[SerializeField]
	private float m_LayerOverlapFactor = 0.2f;
	
	//--------------------------------------
	// PRIVATE MEMBERS
	//--------------------------------------
	
	private bool m_IsTopReached = false;
}
