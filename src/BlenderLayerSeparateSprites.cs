/*
 * Reveals layer sprites one at a time by enabling their renderers, after a start delay and only
 * while the game is unpaused. Update first waits m_RevealStartDelay, then reveals m_LayerIndex
 * every m_TimeBetweenReveal seconds until all layers are shown. Show skips the timing and reveals
 * every layer at full alpha.
 */
using UnityEngine;

/// <summary>
/// For each layer of lines completed, this moves them into position and dynamically enables hidden renderers
/// </summary>
public class BlenderLayerSeparateSprites : BlenderLayer
{
    protected override void Update()
    {
        if (PauseManager.Instance.IsPaused || !m_IsRevealing)
        {
            return;
        }

        m_Timer += Time.deltaTime;

        if (!m_DelayComplete)
        {
            if (m_Timer >= m_RevealStartDelay)
            {
                m_DelayComplete = true;
                m_Timer = 0.0f;
            }

            return;
        }

        if (m_Timer >= m_TimeBetweenReveal)
        {
            RevealLayer(m_LayerIndex);
            ++m_LayerIndex;
            // Subtracting keeps the overshoot. With a 0.5 s interval and a 0.6 s timer, the next
            // reveal comes 0.4 s later. At most one layer is revealed per frame.
            m_Timer -= m_TimeBetweenReveal;

            if (m_LayerIndex >= m_LayerSprites.Count)
            {
                m_IsRevealing = false;
            }
        }
    }

    /// <summary>
    /// Shows layers immediately
    /// </summary>
    public override void Show()
    {
        for (int i = 0; i < m_LayerSprites.Count; ++i)
        {
            RevealLayer(i);
            m_LayerSprites[i].color = new Color(m_LayerSprites[i].color.r, m_LayerSprites[i].color.g, m_LayerSprites[i].color.b, 1.0f);
        }
    }

    protected override void RevealLayer(int index)
    {
        // Out-of-range indices are ignored.
        if (index < m_LayerSprites.Count && index >= 0)
        {
            m_LayerSprites[index].GetComponent<Renderer>().enabled = true;
        }
    }
}
