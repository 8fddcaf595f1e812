/*
 * Every frame, hides the Disable object while CustomIcingCanvas.DisableUI is set and shows it
 * otherwise.
 */
using UnityEngine;

public class TurnOffUIButtons : MonoBehaviour
{
    [SerializeField]
    protected GameObject Disable;

    private void Update()
    {
        if (CustomIcingCanvas.DisableUI)
        {
            Disable.SetActive(false);
        }

        else
        {
            Disable.SetActive(true);
        }
    }
}
