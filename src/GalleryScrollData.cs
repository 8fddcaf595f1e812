/*
 * Builds the gallery's scroll content. Each cell is a child GameObject showing up to
 * m_NbItemsPerCell saved slots, and the cells are handed to the ScrollItemController as its data.
 * Cells are built in Awake and rebuilt by RefreshCells after the gallery changes. Every rebuild
 * destroys the old cells first and then resets the controller over the new set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalleryScrollData : ScrollData
{
    public ScrollItemController m_ScrollItemController;
    public GameObject m_CellItemPrefab;

    public BoxCollider m_Bounds;

    public int m_NbItemsPerCell = 1;
    
    public bool m_InvertedOrder = true;
    
    protected List<GalleryScrollDataCell> m_Cells = new List<GalleryScrollDataCell>();
    public IList<GalleryScrollDataCell> Cells
    {
        get { return m_Cells.AsReadOnly(); }
    }

    protected override void Awake()
    {
        base.Awake();

        InitializeCells();
    }

    public void RefreshCells()
    {
        Initialization(true);
        InitializeCells();
    }

    private void LoadCells()
    {
        UnloadCells();
        
        if(m_ScrollItemController != null)
        {
            // Enough cells to hold every slot, rounded up: 8 slots at 3 per cell give ceil(2.67) =
            // 3 cells, and the last holds 2.
            int totalNbCells = Mathf.CeilToInt((float)GalleryItemManager.Instance.GalleryItems.Count/(float)m_NbItemsPerCell);
            
            for (int i = 0; i < totalNbCells; i++) 
			{
				GameObject cellGameObject = new GameObject("GalleryItem_Cell_" + i.ToString("000"));
                GalleryScrollDataCell cellComponent = cellGameObject.AddComponent<GalleryScrollDataCell>();

                if(cellComponent != null)
				{
	                // Set the paron/child relation to the scroll data
	                cellGameObject.transform.parent = transform;
	                cellGameObject.transform.localPosition = Vector3.zero;

					// The cell and its m_ToBeDisplayed child both start at the parent's origin;
					// their placement is not set here.
					cellComponent.m_ToBeDisplayed = new GameObject(cellGameObject.name);
					cellComponent.m_ToBeDisplayed.transform.parent = cellGameObject.transform;
					cellComponent.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
                    
	                cellComponent.LoadCellItems(i, m_Bounds, m_ScrollItemController.IsVertical, m_CellItemPrefab, m_NbItemsPerCell, m_InvertedOrder);
                    
                    // A cell that ends up with no items is destroyed, so m_Cells and
                    // m_ComponentList hold only filled cells.
                    if(cellComponent.CellItems.Count > 0)
                    {
                        m_Cells.Add(cellComponent);
		                m_ComponentList.Add(cellComponent);
                    }
                    else
                    {
                        Destroy(cellGameObject);
                        cellGameObject = null;
                    }
                }
                else
                {
                    Destroy(cellGameObject);
                    cellGameObject = null;
                }
			}
        }
    }

    private void UnloadCells()
    {
        if(m_Cells != null)
        {
            foreach(var cell in m_Cells)
            {
                if(cell != null)
                {
                    // Destroy takes effect at the end of the frame, so the old cells still exist
                    // while new ones are built in the same call.
                    Destroy(cell.gameObject);
                }
            }
            m_Cells.Clear();
        }
        
        // Both lists are cleared together so they stay in step.
        if(m_ComponentList != null)
        {
            m_ComponentList.Clear();
        }
    }

    private void InitializeCells()
    {
        LoadCells();
        
        if(m_ScrollItemController != null)
        {
            // Reassigning and resetting after every rebuild lets the controller see the new cell
            // list; without a controller no cells are built at all.
            m_ScrollItemController.ScrollData = this;
            m_ScrollItemController.ResetScrollController();
        }
    }
}
