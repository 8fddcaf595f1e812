/*
 * Makes an object drift around its starting local position once a delay has passed. Update only
 * counts the delay, skipping paused time. It then records the position and starts an iTween move
 * whose completion calls StartMovement again, so each move is followed by another.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
    [SerializeField]
    private float m_FloatingRadius = 1.0f;
    [SerializeField]
    private float m_DurationForOneMovement = 0.25f;
    [SerializeField]
    private float m_InitializeDelay = 1.0f;

    private float m_Timer;
    private bool m_DelayComplete;

    private Vector3 m_OriginalLocalPosition = Vector3.zero;

    private void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (!m_DelayComplete)
        {
            m_Timer += Time.deltaTime;
            if (m_Timer >= m_InitializeDelay)
            {
                m_DelayComplete = true;
                m_OriginalLocalPosition = this.transform.localPosition;
                StartMovement();
            }
        }
    }

    private void StartMovement()
    {
        Vector2 movementOffset = new Vector2();
        movementOffset = Random.insideUnitCircle * m_FloatingRadius;

        // Duration scales with distance, so the speed stays constant. An offset of 0.5 with radius
        // 1 and 0.25 s per movement takes 0.125 s.
        float duration = movementOffset.magnitude / m_FloatingRadius * m_DurationForOneMovement;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", m_OriginalLocalPosition + new Vector3(movementOffset.x, movementOffset.y, 0.0f), "time", duration, "easetype", "easeInOutQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "StartMovement"));
    }
}
