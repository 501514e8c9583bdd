/*
 * Debounces collisions: the first contact clears isAllowHit and allowHit sets it again two seconds
 * later, so contacts in between change nothing. The game controller is looked up by tag one second
 * after Start.
 */
using UnityEngine;

public class hitDetect : MonoBehaviour
{
    bool isAllowHit;

    GameControllerScript GamecontrollerScript;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("FindGCS", 1);

        isAllowHit = true;

    }

    void FindGCS()
    {
        GamecontrollerScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameControllerScript>();
    }

    void OnCollisionEnter(Collision other)
    {
        if (isAllowHit == true)
        {
            isAllowHit = false;
            // Scheduled only on the contact that flips the flag, so a timer is not stacked per
            // contact.
            Invoke("allowHit", 2);
        }
    }

    void allowHit()
    {
        isAllowHit = true;
    }
    void OnCollisionExit(Collision other)
    {
        
    }
}
