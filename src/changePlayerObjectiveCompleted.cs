/*
 * Marks a trigger zone where the player swaps vehicles. Entering schedules changingPlayer three
 * seconds later, and the stay and exit callbacks keep inPlace current. If the player is still
 * inside when the timer fires, the game controller swaps the player, the minimap marker hides, the
 * next objective appears and this object is destroyed.
 */
using UnityEngine;

public class changePlayerObjectiveCompleted : MonoBehaviour {

    GameControllerScript gameController;
    public GameObject nextObjective;
    bool inPlace;

    void Awake()
    {
        GameControllerScript.engineHasStartedPublisher += new GameControllerScript.engineHasStartedHandler (activateMinimapObjective);
        // Both handlers stay attached to static events until the deactivate-all event fires, which
        // removes them.
        GameControllerScript.deactivateAllDelegatesEventPublisher += deactivateDelagates;
    }
	// Use this for initialization
	void Start () {
        gameController = FindObjectOfType<GameControllerScript>();

	}

    void changingPlayer()
    {
        // If the player left before the timer fired, nothing happens. The next entry schedules a
        // fresh attempt.
        if(inPlace)
        {
            gameController.changingPlayer();
            GetComponent<bl_MiniMapItem>().HideItem();
            nextObjective.SetActive(true);
            Destroy(gameObject);
        }
        
        
    }
	
	public void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("playerCollider"))
        {
            // Each entry starts the three-second wait over, so a call queued by an earlier visit
            // cannot swap the vehicle early.
            CancelInvoke("changingPlayer");
            Invoke("changingPlayer", 3f);
            
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if(other.gameObject.CompareTag("playerCollider"))
        {
            inPlace = true;
        }
        
    }

    public void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("playerCollider"))
        {
            inPlace = false;
        }
        
    }
    void activateMinimapObjective()
    {
        // Shows this zone on the minimap only once the engine-started event fires.
        gameObject.GetComponent<bl_MiniMapItem>().enabled = true;
    }

    public void deactivateDelagates()
    {
        GameControllerScript.deactivateAllDelegatesEventPublisher -= deactivateDelagates;
        GameControllerScript.engineHasStartedPublisher -= activateMinimapObjective;
    }

}
