/*
 * Switches on the HUD one second after a span equal to the cutscene's length. That time is counted
 * from Start, not from when the cutscene starts playing.
 */
using CinemaDirector;
using UnityEngine;

public class hudSystemActivator : MonoBehaviour
{
    public Cutscene cutSceneToFinish;
    public GameObject hudSystem;
    float cutSceneTime;
    // Start is called before the first frame update
    void Start()
    {
        cutSceneTime = cutSceneToFinish.Duration;
        Invoke(nameof(enableHudSystem), cutSceneTime + 1);
    }

    void enableHudSystem()
    {
        // If the HUD is already active, it is left alone.
        if (!hudSystem.activeSelf)
        {
            hudSystem.SetActive(true);
        }
    }

}
