/*
 * Tilts a dump truck's bed and door up or down with coroutines that ease their local rotations
 * toward fixed targets every frame. rotateUp and rotateDown flip a shared flag that ends whichever
 * loop is running. They also tell listeners through a static event whether the bed is rising. The
 * first rotateUp after each clear of the press record raises a second static event. The tutorial's
 * empty-list event clears that record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dumpTruckControllerScript : MonoBehaviour
{
    [Header(" ----- Controller Objects -----")]
    public GameObject truckPlatform;
    public GameObject truckPlatformDoor;


    /// <summary>
    /// Each coroutine loop checks this flag, so flipping it stops the opposite motion on its next
    /// frame.
    /// </summary>
    bool activateRotateUp;
    int canvasButtonValue;

    List<int> CanvasbuttonsPressed = new List<int>();

    public static event dumperTruckButtonEventHandler dumperTruckButtonEventPublisher;
    public static event dumperTruckFunctionalityScriptEventHandler dumperTruckFuntionalityScriptEventPublisher;

    public delegate void dumperTruckButtonEventHandler();
    public delegate void dumperTruckFunctionalityScriptEventHandler(bool rotationStatus);

    void Awake()
    {
        tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler(makingListEmpty);
        tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler(delegateUnsubscriber);
    }


    public void rotateUp()
    {
        activateRotateUp = true;
        // The coroutine is started by name so that rotateDown can stop it by the same string.
        // platformRotateDown is not stopped here, but it exits on its next check once the flag is
        // true.
        StartCoroutine("platformRotateUp");
        if(dumperTruckFuntionalityScriptEventPublisher != null)
        {
            dumperTruckFuntionalityScriptEventPublisher(true);
        }

        // canvasButtonValue is not assigned in this class and stays 0, so only the first rotateUp
        // after each clear raises dumperTruckButtonEventPublisher.
        if (CanvasbuttonsPressed.Contains(canvasButtonValue))
        {

        }
        else
        {
            CanvasbuttonsPressed.Add(canvasButtonValue);
            if(dumperTruckButtonEventPublisher != null)
            {
                dumperTruckButtonEventPublisher();
            }
        }
    }

    public void rotateDown()
    {
        activateRotateUp = false;
        if (dumperTruckFuntionalityScriptEventPublisher != null)
        {
            dumperTruckFuntionalityScriptEventPublisher(false);
        }
        StopCoroutine("platformRotateUp");
        StartCoroutine("platformRotateDown");
    }

    IEnumerator platformRotateUp()
    {
        while (truckPlatform.transform.eulerAngles.x > -44f && activateRotateUp)
        {
            // Lerp moves a fraction deltaTime × 0.5 of the remaining angle each frame; at 60 fps
            // that is about 0.8%. Motion therefore slows as the bed nears -48 degrees and the door
            // nears 90.
            truckPlatform.transform.localRotation = Quaternion.Lerp(truckPlatform.transform.localRotation, Quaternion.Euler(-48, 0, 0), Time.deltaTime * 0.5f);
            truckPlatformDoor.transform.localRotation = Quaternion.Lerp(truckPlatformDoor.transform.localRotation, Quaternion.Euler(90, 0, 0), Time.deltaTime * 0.5f);
            yield return null;
        }

    }

    IEnumerator platformRotateDown()
    {
        while (truckPlatform.transform.eulerAngles.x - 360 < 1 && !activateRotateUp)
        {
            // Eases both the bed and the door back to a zero rotation at the same rate, for as
            // long as the flag stays false.
            truckPlatform.transform.localRotation = Quaternion.Lerp(truckPlatform.transform.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 0.5f);
            truckPlatformDoor.transform.localRotation = Quaternion.Lerp(truckPlatformDoor.transform.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 0.5f);
            yield return null;
        }

    }


    public void makingListEmpty()
    {
        CanvasbuttonsPressed.Clear();
    }

    // The static events outlive this scene, so the handlers go with this object.
    void OnDestroy()
    {
        delegateUnsubscriber();
    }

    public void delegateUnsubscriber()
    {
        tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler(makingListEmpty);
        tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler(delegateUnsubscriber);
    }
}
