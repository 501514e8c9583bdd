/*
 * Lets a tagged collider that stays inside this trigger for a set time start the next cutscene,
 * showing progress images while it waits. Entering shows the images, staying adds up time, and
 * leaving resets the time and hides them. Once the time passes, the cutscene is played, the images
 * are hidden and the parent object is switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using CinemaDirector;
using UnityEngine.UI;
public class cutsceneActivator : MonoBehaviour
{
    [Header("List of Cutscenes")]
    public Cutscene[] cutScenesToPlay;

    [Header("Tag To be detected")]

    public string tagToBeDetected;

    [Header("Images For Progress")]

    public GameObject backgroundImage;

    public Image showProgressImage;

    [Header("Time To Stay")]

    public float specifiedTime;

    /// <summary>
    /// Seconds the tagged collider has stayed inside; it goes back to zero on exit or when the
    /// cutscene fires.
    /// </summary>
    float timer;

    /// <summary>
    /// Static, so it is shared by every activator: each activation moves every instance on to the
    /// next entry of its own array.
    /// </summary>
    public static int numberOfCutscene = 0;

    /// <summary>
    /// Keeps this instance from firing more than once.
    /// </summary>
    bool callOnce = true;
    // Start is called before the first frame update
    void Start()
    {
        // Each instance sets the shared counter back to zero when it starts.
        numberOfCutscene = 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(tagToBeDetected))
        {
            backgroundImage.SetActive(true);
            showProgressImage.gameObject.SetActive(true);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag(tagToBeDetected)) 
        {
            // The time is added once for each tagged collider inside, so two of them fill it twice
            // as fast.
            timer += Time.deltaTime;
            if(timer > specifiedTime && callOnce)
            {
                callOnce = false;
                timer = 0;
                backgroundImage.SetActive(false);
                showProgressImage.gameObject.SetActive(false);
                // With a counter of 1, the second entry in the list plays.
                cutScenesToPlay[numberOfCutscene].Play();
                numberOfCutscene++;
                this.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag(tagToBeDetected))
        {
            timer = 0;
            backgroundImage.SetActive(false);
            showProgressImage.gameObject.SetActive(false);
        }
    }
}
