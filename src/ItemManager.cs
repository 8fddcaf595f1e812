using System.Collections.Generic;

/// <summary>
/// Handles what the player does in the scroll lists it observes (a scroll item controller, in its subjects): a tap on
/// an item, an item dragged out of the list and dropped, an item selected or snapped by scrolling, and the scroll
/// touches. Subclasses act on each.
/// </summary>
public class ItemManager : SubjectObserver
{
	#region Fields
	private List<ItemContainer> m_DraggedContainers = new List<ItemContainer>();
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
	}
	#endregion

	#region IObserver
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		ScrollItemController scrollItemController = subject as ScrollItemController;
		if (scrollItemController == null)
		{
			return;
		}
		if (args is ItemContainer)
		{
			OnItemContainerTouched((ItemContainer)args);
		}
		else if (args is ScrollTouchController)
		{
			ScrollTouchController scrollTouchController = (ScrollTouchController)args;
			switch (scrollTouchController.TouchState)
			{
				case TouchableComponent.TouchableComponentState.TouchBegan:
					OnScrollTouchBegin(scrollTouchController);
					break;
				case TouchableComponent.TouchableComponentState.TouchMoved:
					OnScrollTouchMove(scrollTouchController);
					break;
				case TouchableComponent.TouchableComponentState.TouchEnded:
					OnScrollTouchEnd(scrollTouchController);
					break;
				case TouchableComponent.TouchableComponentState.TouchCancelled:
					OnScrollTouchCancel(scrollTouchController);
					break;
			}
		}
		else if (args is ScrollItemController.eScrollEvent && scrollItemController.GetSelectedComponent() != null)
		{
			if ((ScrollItemController.eScrollEvent)args == ScrollItemController.eScrollEvent.ItemSnapped)
			{
				OnItemSnap(scrollItemController.GetSelectedComponent());
			}
			else
			{
				OnScrollSelectItem(scrollItemController.GetSelectedComponent());
			}
		}
	}
	#endregion

	#region Protected Methods
	protected virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchDrop(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemSnap(ScrollDataItem dataItem)
	{
	}

	protected virtual void OnScrollSelectItem(ScrollDataItem dataItem)
	{
	}

	protected virtual void OnScrollTouchBegin(ScrollTouchController scrollTouchController)
	{
	}

	protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
	}

	protected virtual void OnScrollTouchEnd(ScrollTouchController scrollTouchController)
	{
	}

	protected virtual void OnScrollTouchCancel(ScrollTouchController scrollTouchController)
	{
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// A container that starts being dragged is dragged once; when its touch ends it is dropped, and a container whose
	/// touch ends as a tap is tapped.
	/// </summary>
	private void OnItemContainerTouched(ItemContainer itemContainer)
	{
		DraggableItemContainer draggableItemContainer = itemContainer as DraggableItemContainer;
		if (itemContainer.TouchState == ItemContainer.TouchStates.TouchMove && draggableItemContainer != null && draggableItemContainer.IsDragging() && !m_DraggedContainers.Contains(itemContainer))
		{
			m_DraggedContainers.Add(itemContainer);
			OnItemTouchDrag(itemContainer);
		}
		else if (itemContainer.TouchState == ItemContainer.TouchStates.TouchEnd)
		{
			if (m_DraggedContainers.Remove(itemContainer))
			{
				OnItemTouchDrop(itemContainer);
			}
			else if (itemContainer.IsTapped)
			{
				OnItemTouchTap(itemContainer);
			}
		}
	}
	#endregion
}
