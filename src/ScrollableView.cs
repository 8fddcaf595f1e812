/*
 * Moves a child object along one axis inside this object's box collider: it follows finger drags,
 * then keeps gliding and slowing down after a fast release. Touch callbacks record the last touch
 * position and the drag speed, and Update runs the glide; every movement goes through
 * MoveWithDelta, which snaps the content back whenever one of its edges leaves the view. All edge
 * maths uses the cached half-size and bound-centre offset of the content's collider, so
 * UpdateBoundingBox must fill them before any snap. Refresh recomputes the view's edges and writes
 * them into the clip shader of every renderer under the content, so only the part inside the view
 * is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollableView : MonoBehaviour, ITouchable
{
	/// <summary>
	/// Upper limit for the drag speed, in position units per second along the scroll axis.
	/// </summary>
	private const float kMaxSpeed = 300.0f;
	/// <summary>
	/// A release faster than this, in either direction, starts a glide.
	/// </summary>
	private const float kAutoMoveSpeedTrigger = 50f;
	/// <summary>
	/// Distance a touch must travel before it counts as a drag and cancels the listed buttons.
	/// </summary>
	private const float kMouvementTrigger = 10f;
	/// <summary>
	/// Used squared: the glide slows by 400 units per second each second, so a glide at the 300
	/// maximum stops after 0.75 s.
	/// </summary>
	private const float kAcceleration = 20;

	public GameObject m_ScrollingObject;
	/// <summary>
	/// These buttons are cancelled once a drag starts, so that scrolling over a button does not
	/// also press it.
	/// </summary>
	public List<UIButton> m_ButtonsToCancelOnMove = new List<UIButton>();
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
	
	public bool m_IsVertical = true;
	/// <summary>
	/// When true, UpdateBoundingBox shrinks the collider so it stays inside the GUI camera's view.
	/// </summary>
	public bool m_IsClipBoxToScreen = false;
	
	public bool m_HandleMultiTouches = true;
	
	/// <summary>
	/// ClipBoxToScreen subtracts this root's position before comparing against the camera's
	/// extents.
	/// </summary>
	public Transform m_ParentRoot;
	public string m_VerticalClipShader = "TelraTia/Clip Height Alpha";
	public string m_HorizontalClipShader = "TelraTia/Clip Width Alpha";
	public string m_VerticalTextClipShader = "TelraTia/Clipped Height 3D Text Shader";
	public string m_HoriontalTextClipShader = "TelraTia/Clipped Width 3D Text Shader";
	
    private TouchableComponent 	m_TouchableComponent;
	private BoxCollider  		m_BoxCollider;
	
	/// <summary>
	/// Half-size in world units of the content collider's bounds; this and the next field let edges
	/// be derived from the content's transform position.
	/// </summary>
	private Vector3  			m_ScrollingObjectHalfSize;
	/// <summary>
	/// Offset from the content's pivot to its collider's bounds centre.
	/// </summary>
	private Vector3 			m_ScrollingObjectBoundCenter;
	private Vector2 			m_LastTouchPosition;
	private float  				m_LastTouchTime;
	private bool 				m_IsDragging;
	private float  				m_DragSpeed;
	private bool 				m_IsAutoMoving; 
	/// <summary>
	/// Update compares against this to notice that the view itself moved and needs new clip edges.
	/// </summary>
	private Vector3 			m_LastPosition;

	protected virtual void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		// Touches are not swallowed, so other handlers can also receive them; that is why the
		// listed buttons are cancelled once a drag starts.
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultiTouches;
		
		m_BoxCollider = this.GetComponent<Collider>() as BoxCollider;
		
		// Must come before SnapTopOrLeft, which reads the cached content extents.
		UpdateBoundingBox();
		
		
		// Content starts with its top edge (vertical) or left edge (horizontal) on the view's
		// edge.
		SnapTopOrLeft();
		
		// Shader.Find returns null for an unknown name; UpdateClipingShader then keeps each
		// renderer's current shader but still sets the clip values.
		Shader clipShader = Shader.Find((m_IsVertical ? m_VerticalClipShader : m_HorizontalClipShader));
		Shader clipTextShader = Shader.Find((m_IsVertical ? m_VerticalTextClipShader : m_HoriontalTextClipShader));
		float currentTopOrLeft = GetScrollViewTopOrLeft();
		float currentBottomOrRight = GetScrollViewBottomOrRight();
		UpdateClipingShader(m_ScrollingObject.transform, currentTopOrLeft, currentBottomOrRight, clipShader, clipTextShader);
		m_LastPosition = transform.position;
	}

	protected virtual void OnDestroy()
	{
		// Null when the object is destroyed before Start has run.
		if(m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}
	
	protected virtual void Update()
	{
		if(m_IsAutoMoving)
		{
			float oldSpeed = m_DragSpeed;
			// Moves the speed toward zero by 400 × deltaTime, whatever its sign.
			m_DragSpeed += (m_DragSpeed < 0 ? 1 : -1) * kAcceleration * kAcceleration * Time.deltaTime;
			
			// A sign change means this frame's slowdown went past zero; stopping here keeps the
			// content from reversing. Example: speed 5 and deltaTime 0.02 give 5 − 8 = −3, so the
			// glide ends.
			if((m_DragSpeed * oldSpeed) < 0)
			{
				m_IsAutoMoving = false;
				m_DragSpeed = 0;
			}
			else
			{
				MoveWithDelta(Time.deltaTime * m_DragSpeed);	
			}
		}
		
		if(transform.position != m_LastPosition)
		{
			Refresh();
		}
		
		Vector3 oldHalfSize = m_ScrollingObjectHalfSize;
		Vector3 oldBoundCenter = m_ScrollingObjectBoundCenter;
		// The content bounds are read again every frame, so content that grows or shrinks is
		// noticed even while nothing is touched.
		m_ScrollingObjectHalfSize = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.extents;
		m_ScrollingObjectBoundCenter = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.center - m_ScrollingObject.transform.position;
		
		if(m_ScrollingObjectHalfSize != oldHalfSize || m_ScrollingObjectBoundCenter != oldBoundCenter)
		{
			// Re-clips to the new size, and the zero move snaps the content back inside the view
			// if the change left a gap.
			Refresh();
			MoveWithDelta(0);
		}
	}
	
	public virtual void Refresh()
	{
		// Refresh can be called from outside before Start has fetched the collider.
		if(m_BoxCollider == null)
		{
			return;
		}
		
		UpdateBoundingBox();
		
		float currentTopOrLeft = GetScrollViewTopOrLeft();
		float currentBottomOrRight = GetScrollViewBottomOrRight();
		Shader clipShader = Shader.Find((m_IsVertical ? m_VerticalClipShader : m_HorizontalClipShader));
		Shader clipTextShader = Shader.Find((m_IsVertical ? m_VerticalTextClipShader : m_HoriontalTextClipShader));
		UpdateClipingShader(m_ScrollingObject.transform, currentTopOrLeft, currentBottomOrRight, clipShader, clipTextShader);
		
		m_LastPosition = transform.position;
	}

	/// <summary>
	/// Update the bounding box which will be used to refresh the shader
	/// </summary>
	protected virtual void UpdateBoundingBox()
	{
		if(m_IsClipBoxToScreen)
		{
			ClipBoxToScreen();
		}
		
		// the worldsize of the collider of the object to scroll
		m_ScrollingObjectHalfSize = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.extents;
		m_ScrollingObjectBoundCenter = (m_ScrollingObject.GetComponent<Collider>() as BoxCollider).bounds.center - m_ScrollingObject.transform.position;
	}

	/// <summary>
	/// Clips the box to screen. So if the scroll view is near the edge of the screen, the scroll view will be adjusted so it won't extend past the screen
	/// </summary>
	protected virtual void ClipBoxToScreen()
	{
		// Builds the collider centre relative to m_ParentRoot, then measures how far each edge
		// goes past the camera's half-height (orthographicSize) and half-width (orthographicSize ×
		// aspect).
		Vector3 translation = transform.position;
		if(m_ParentRoot != null)
		{
			translation -= m_ParentRoot.position;
		}
		translation += m_BoxCollider.center;
		Vector3 ammountToTranslate = Vector3.zero;
		
		// check if we are past the clipping area
		if(translation.y - m_BoxCollider.size.y / 2.0f < -CameraManager.Instance.GUICamera.orthographicSize)
		{
			// Negative overshoot when the bottom edge is below the screen.
			ammountToTranslate.y = translation.y - m_BoxCollider.size.y / 2.0f + CameraManager.Instance.GUICamera.orthographicSize;
		}
		else if(translation.y + m_BoxCollider.size.y / 2.0f > CameraManager.Instance.GUICamera.orthographicSize)
		{
			// Positive overshoot when the top edge is above the screen.
			ammountToTranslate.y = translation.y + m_BoxCollider.size.y / 2.0f - CameraManager.Instance.GUICamera.orthographicSize;
		}
		float right = CameraManager.Instance.GUICamera.orthographicSize * CameraManager.Instance.GUICamera.aspect;
		if(translation.x - m_BoxCollider.size.x / 2.0f < -right)
		{
			ammountToTranslate.x = translation.x - m_BoxCollider.size.x / 2.0f + right;
		}
		else if(translation.x + m_BoxCollider.size.x / 2.0f > right)
		{
			ammountToTranslate.x = translation.x + m_BoxCollider.size.x / 2.0f - right;
		}
		
		// Adjust the container size		
		if(ammountToTranslate.x != 0 || ammountToTranslate.y != 0)
		{
			//translate center
			Vector3 newCenter = m_BoxCollider.center;
			// Example: a bottom overshoot of −2 raises the centre by 1 and takes 2 off the height,
			// so the bottom edge lands on the screen edge and the top stays where it was. Once the
			// box is inside, the overshoot is zero and later calls change nothing.
			newCenter -= ammountToTranslate / 2.0f;
			m_BoxCollider.center = newCenter;
			
			//adjust size
			Vector3 newSize = m_BoxCollider.size;
			newSize.x -= Mathf.Abs(ammountToTranslate.x);
			newSize.y -= Mathf.Abs(ammountToTranslate.y);
			m_BoxCollider.size = newSize;
		}
	}

	/// <summary>
	/// Updates the cliping shader by setting the min and max bound used for the cliping shader
	/// </summary>
	/// <param name="parent">Scan all the siblings for a shader which need to be clipped</param>
	/// <param name="clipPosTopOrLeft">Max clip area</param>
	/// <param name="clipPosBottomOrRight">Min clip area</param>
	/// <param name="clipShader">a valid clipping shader of any type (eg: TelraTia/Clip Height Shader). if this is null, the shader won't be set on the material</param>
	/// <param name="clipTextShader">a valid clipping shader that will be apply on any 3D text (eg: TelraTia/Clipped Height 3D Text Shader). If this is null, that will fallback on the clipShader</param>
	protected virtual void UpdateClipingShader(Transform parent, float clipPosTopOrLeft, float clipPosBottomOrRight, Shader clipShader = null, Shader clipTextShader = null)
	{
		// Walks the whole hierarchy under the content, so nested items are clipped too.
		if(parent.GetComponent<Renderer>() != null) // clip the material if one is found
		{	
			// Text meshes take the text clip shader when one is given; otherwise they fall through
			// to clipShader like any other renderer.
			if(parent.GetComponent<TextMesh>() != null && clipTextShader != null) // if it is a 3D text, uses a special shader which will handle them
			{
				// Reading Renderer.material gives this renderer its own material instance, so the
				// clip values do not reach other objects that share the material.
				parent.GetComponent<Renderer>().material.shader = clipTextShader;
			}
			else if(clipShader)
			{
				parent.GetComponent<Renderer>().material.shader = clipShader;
			}
				
			// set the properties values for the clip
			parent.GetComponent<Renderer>().material.SetFloat("_PositionTop", clipPosTopOrLeft);
			parent.GetComponent<Renderer>().material.SetFloat("_PositionBottom", clipPosBottomOrRight);
	
		}	
			
		// clip the childs
		foreach(Transform child in parent)
		{
			UpdateClipingShader(child, clipPosTopOrLeft, clipPosBottomOrRight, clipShader, clipTextShader);
		}
	}
	
	protected void SnapTopOrLeft()
	{
		if(m_BoxCollider == null)
		{
			return;
		}
		
		// Snapping ends any glide, so a glide that hits an edge stops there.
		m_IsAutoMoving = false;
		
		Vector3 newPosition = m_ScrollingObject.transform.position;
		// On the axis that does not scroll, the content's pivot is lined up with this view's
		// position.
		newPosition.x = transform.position.x + (m_IsVertical ? 0 : m_BoxCollider.center.x - m_BoxCollider.bounds.extents.x + m_ScrollingObjectHalfSize.x - m_ScrollingObjectBoundCenter.x);
		// Puts the content's top on the view's top. Example: view y 0, collider centre 0, extents
		// 5, content half-height 10, offset 0 gives content y −5, whose top is −5 + 10 = 5.
		newPosition.y = transform.position.y + (m_IsVertical ? m_BoxCollider.center.y + m_BoxCollider.bounds.extents.y - m_ScrollingObjectBoundCenter.y - m_ScrollingObjectHalfSize.y : 0);
		m_ScrollingObject.transform.position = newPosition;
	}
	
	protected void SnapBottomOrRight()
	{
		if(m_BoxCollider == null)
		{
			return;
		}
		
		m_IsAutoMoving = false;
		
		Vector3 newPosition = m_ScrollingObject.transform.position;
		newPosition.x = transform.position.x + (m_IsVertical ? 0 : m_BoxCollider.center.x + m_BoxCollider.bounds.extents.x - m_ScrollingObjectHalfSize.x - m_ScrollingObjectBoundCenter.x);
		// Puts the content's bottom on the view's bottom. With the same numbers, content y is 0 −
		// 5 + 10 = 5, whose bottom is 5 − 10 = −5.
		newPosition.y = transform.position.y + (m_IsVertical ? m_BoxCollider.center.y - m_BoxCollider.bounds.extents.y + m_ScrollingObjectHalfSize.y - m_ScrollingObjectBoundCenter.y : 0);
		m_ScrollingObject.transform.position = newPosition;
	}
	
	protected float GetScrollingObjectTopOrLeft()
	{
		float result = 0;
		if(m_IsVertical)
		{
			// Vertically, "top" is the larger y. Horizontally, "left" is the smaller x, which is
			// why MoveWithDelta flips its comparisons by axis.
			result = m_ScrollingObject.transform.position.y + m_ScrollingObjectHalfSize.y + m_ScrollingObjectBoundCenter.y;
		}
		else
		{
			result = m_ScrollingObject.transform.position.x - m_ScrollingObjectHalfSize.x + m_ScrollingObjectBoundCenter.x;
		}
		
		return result;
	}
	
	protected float GetScrollingObjectBottomOrRight()
	{
		float result = 0;
		if(m_IsVertical)
		{
			result = m_ScrollingObject.transform.position.y - m_ScrollingObjectHalfSize.y + m_ScrollingObjectBoundCenter.y;
		}
		else
		{
			result = m_ScrollingObject.transform.position.x + m_ScrollingObjectHalfSize.x + m_ScrollingObjectBoundCenter.x;
		}
		
		return result;
	}
	
	protected float GetScrollViewTopOrLeft()
	{
		float result = 0;
		if(m_IsVertical)
		{
			result = transform.position.y + m_BoxCollider.center.y + m_BoxCollider.bounds.extents.y;
		}
		else
		{
			result = transform.position.x + m_BoxCollider.center.x - m_BoxCollider.bounds.extents.x;
		}

		return result;
	}
	
	protected float GetScrollViewBottomOrRight()
	{
		float result = 0;
		if(m_IsVertical)
		{
			result = transform.position.y + m_BoxCollider.center.y - m_BoxCollider.bounds.extents.y;
		}
		else
		{
			result = transform.position.x + m_BoxCollider.center.x + m_BoxCollider.bounds.extents.x;
		}

		return result;
	}
	
	protected void MoveWithDelta(float delta)
	{
		Vector3 newPosition = m_ScrollingObject.transform.position;
		if(m_IsVertical)
		{
			newPosition.y += delta;
		}
		else
		{
			newPosition.x += delta;
		}
		m_ScrollingObject.transform.position = newPosition;
		
		// The top/left check runs first and also catches content shorter than the view, so such
		// content always ends aligned to the top or left.
		if((m_IsVertical ? m_ScrollingObjectHalfSize.y <= m_BoxCollider.bounds.extents.y : m_ScrollingObjectHalfSize.x <= m_BoxCollider.bounds.extents.x) || m_IsVertical && GetScrollingObjectTopOrLeft() < GetScrollViewTopOrLeft() || !m_IsVertical && GetScrollingObjectTopOrLeft() > GetScrollViewTopOrLeft())
		{
			SnapTopOrLeft();
		}
		else if(m_IsVertical && GetScrollingObjectBottomOrRight() > GetScrollViewBottomOrRight() || !m_IsVertical && GetScrollingObjectBottomOrRight() < GetScrollViewBottomOrRight())
		{
			SnapBottomOrRight();
		}	
	}
	
	#region ITouchable
	
	public bool OnTouchBegan(TouchEvent evt)
	{
		m_LastTouchPosition = evt.position;
		m_IsDragging = false;
		
		m_IsAutoMoving = false;
		m_DragSpeed = 0;
		
		// Stops any glide. Returns false when the content is no larger than the view along the
		// scroll axis, since then there is nothing to scroll.
		return m_IsVertical ? (m_ScrollingObjectHalfSize.y > m_BoxCollider.bounds.extents.y) : m_ScrollingObjectHalfSize.x > m_BoxCollider.bounds.extents.x;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		float moveY = 0;
		if(m_IsVertical)
		{
			// Movement since the last recorded touch position, along the scroll axis only.
			moveY = evt.position.y - m_LastTouchPosition.y;
		}
		else
		{
			moveY = evt.position.x - m_LastTouchPosition.x;
		}
		
		// We do /2 since the moveFromY value is too large on 4x
		if(HardwareManager.Instance.IsRunning4xResolution())
		{			
			moveY /= 2f;
		}
		
		if(m_IsDragging) // if already dragging, moves the slider along with the finger
		{
			// Compute the speed of the movement
			m_DragSpeed = moveY / (Time.time - m_LastTouchTime);	
			if(Mathf.Abs(m_DragSpeed) > kMaxSpeed)
			{
				if(m_DragSpeed > kMaxSpeed)
				{
					m_DragSpeed = kMaxSpeed;
				}
				else
				{
					m_DragSpeed = -kMaxSpeed;
				}
			}
			
			m_LastTouchPosition = evt.position;
			m_LastTouchTime = Time.time;

			// The content follows the finger by the raw distance; the speed is used only for the
			// glide after release.
			MoveWithDelta(moveY);
		}
		else
		{
			// Until the threshold is passed nothing moves; the move that crosses it only resets
			// the reference point, so the content does not jump by the threshold distance.
			if(Mathf.Abs(moveY) > kMouvementTrigger)
			{
				m_IsDragging = true;
				m_LastTouchPosition = evt.position;
				m_LastTouchTime = Time.time;
				m_DragSpeed = 0;
				
				for(int i = 0; i < m_ButtonsToCancelOnMove.Count; i++)
				{
					if(m_ButtonsToCancelOnMove[i].m_IsEnabled)
					{
						m_ButtonsToCancelOnMove[i].CancelButton();
					}
				}
			}
		}
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		// Update then slows the glide from the last measured drag speed.
		if(Mathf.Abs(m_DragSpeed) > kAutoMoveSpeedTrigger)
		{
			m_IsAutoMoving = true;
		}
		
		m_IsDragging = false;
	}
	#endregion

}
