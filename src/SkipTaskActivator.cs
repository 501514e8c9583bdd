/*
 * Shows a panel a set time after this object is enabled, then hides it again after a second delay.
 * With the defaults, it shows at 300 seconds and hides 120 seconds later.
 */
using UnityEngine;

public class skipTaskActivator : MonoBehaviour
{
    public GameObject panelToActivate;

    public float timeToActivate = 300f;

    public float timeToDeactivate = 120f;
    private void OnEnable()
    {
        Invoke(nameof(activatePanel), timeToActivate);
    }

    void activatePanel()
    {
        panelToActivate.SetActive(true);
        // The hide timer only starts once the panel has been shown.
        Invoke(nameof(deactivatePanel), timeToDeactivate);
    }

    void deactivatePanel()
    {
        panelToActivate.SetActive(false);
    }
}
