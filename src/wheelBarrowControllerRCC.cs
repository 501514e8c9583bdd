using UnityEngine;
using System.Collections;

//================================================================================================
//This script is not attached in a GameObject, it is just for reference. similar code is used in
//another scrit i.e wheelBarrowController.cs
//===============================================================================================

public class wheelBarrowControllerRCC : MonoBehaviour {

    //body needs to be lifted    
    public GameObject body;

    //wheelbarrow corresponding to this script
    public GameObject player;

    //rcc canvas buttons for controllings wheelBarrowController
    public GameObject[] rccCanvasButtons;

    //value controller for body rotation
    private int value;

    //rotation of the body
    public void rotationStart()
    {
        value = 1;
        player.GetComponent<Rigidbody>().isKinematic = false;
        for (int i = 0, totaliButtons = rccCanvasButtons.Length; i < totaliButtons; i++)
        {
            rccCanvasButtons[i].SetActive(true);
        }
        StartCoroutine(rotateUp());
    }

    //unboribng the body to get down
    public void rotationEnd()
    {
        // Only acts if the body was raised, so a stray release does nothing.
        if (value == 1)
        {
            value = 2;
            for (int i = 0, totaliButtons = rccCanvasButtons.Length; i < totaliButtons; i++)
            {
                rccCanvasButtons[i].SetActive(false);
            }
            body.transform.localEulerAngles = new Vector3(0, 0, 0);
            // Drag is raised 1 second later and then reset after a further 2 seconds, so the
            // barrow slows before it is frozen.
            Invoke("makeWheelBarrowKinematic", 1f);

        }

    }

    //raising the drag of the main wheelbarrow before making it kinematic
    void makeWheelBarrowKinematic()
    {

        if (value == 2)
        {
            player.GetComponent<Rigidbody>().drag = 5f;
            Invoke("reverseKinematic", 2f);
        }

    }

    //The drag of the wheelbarrow game object needs to be reverted back to normal
    void reverseKinematic()
    {

        // If it was raised again in the meantime, the drag is restored but the barrow is not
        // frozen.
        if (value == 2)
        {
            player.GetComponent<Rigidbody>().drag = 0.05f;
            player.GetComponent<Rigidbody>().isKinematic = true;
        }
        else
        {
            player.GetComponent<Rigidbody>().drag = 0.05f;
        }

    }

    //=================================Coroutines==============================================
    IEnumerator rotateUp()
    {
        // Aims for 8 degrees but stops at 7, because the Lerp approaches 8 without ever reaching
        // it. It also stops early if rotationEnd runs.
        while (body.transform.localEulerAngles.x < 7f && value == 1)
        {
            print("over here");
            body.transform.localRotation = Quaternion.Lerp(body.transform.localRotation, Quaternion.Euler(8, 0, 0), Time.deltaTime * 3f);
            yield return null;
        }
    }

    //bringing the body down
    IEnumerator rotateDown()
    {

        // localEulerAngles wraps to 0..360, so a tiny negative x reads near 360 and the loop
        // continues.
        while (body.transform.localEulerAngles.x > 0f)
        {
            body.transform.localRotation = Quaternion.Lerp(body.transform.localRotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 8f);
            yield return null;
        }

    }

    public void mainMenu()
    {
        Application.LoadLevel(0);
    }

}
