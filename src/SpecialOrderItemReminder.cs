/*
 * Lays out an order reminder after the base class has filled it in. With more than two shown
 * requests, each container takes the position and scale of its matching anchor; otherwise
 * containers keep their place, and in both cases their depth is set to -0.05. Checkmarks are then
 * placed and scaled from m_ShowCount.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The View Controller for managing the display of special order information about a order in the pause menu.
/// </summary>
public class SpecialOrderItemReminder : SpecialOrderItem
{
    [SerializeField]
    private List<Transform> m_Anchors = new List<Transform>();

    [SerializeField]
    private List<Transform> m_Checkmarks = new List<Transform>();

    public override void UpdateItem(SpecialOrder specialOrder, bool updateStar)
    {
        base.UpdateItem(specialOrder, updateStar);

        ResizeAndMoveItemAnchors();

        ResizeAndMoveCheckmarks();
    }

    private void ResizeAndMoveItemAnchors()
    {
        if (m_ShowCount > 2)
        {
            for (int i = 0; i < m_RequestContainers.Count; i++)
            {
                m_RequestContainers[i].gameObject.transform.localPosition = new Vector3(m_Anchors[i].localPosition.x, m_Anchors[i].localPosition.y, -0.05f);
                m_RequestContainers[i].gameObject.transform.localScale = m_Anchors[i].localScale;
            }
        }
        else
        {
            for (int i = 0; i < m_RequestContainers.Count; i++)
            {
                m_RequestContainers[i].gameObject.transform.localPosition = new Vector3(m_RequestContainers[i].gameObject.transform.localPosition.x, m_RequestContainers[i].gameObject.transform.localPosition.y, -0.05f);
            }
        }
    }

    private void ResizeAndMoveCheckmarks()
    {
        foreach (Transform checkmark in m_Checkmarks)
        {
            checkmark.localPosition = new Vector3(GetCheckmarkPositionX(), GetCheckmarkPositionY(), -1);
            checkmark.localScale = GetScaleOfCheckMark();
        }
    }

    /// <summary>
    /// With m_ShowCount 1 the checkmark sits at (-20, 21) with scale 0.8; with 3 it moves to (-14,
    /// 17) and shrinks to 0.4, since the scale uses the full count while the position uses count
    /// minus one.
    /// </summary>
    private float GetCheckmarkPositionX()
    {
        return -20 + 3 * (m_ShowCount - 1);
    }

    private float GetCheckmarkPositionY()
    {
        return 21 - 2 * (m_ShowCount - 1);
    }

    private Vector3 GetScaleOfCheckMark()
    {
        float scale = 1 - 0.2f * (m_ShowCount);
        return new Vector3(scale, scale, scale);
    }
}
