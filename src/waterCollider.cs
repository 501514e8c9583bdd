using UnityEngine;

//================================================================================================
//This script is attached to the water to determing whether player has fallen into water
//===============================================================================================
public class waterCollider : MonoBehaviour {

    //Attaching the game mode controller
    GameControllerScript gameManager;

    //tagging the game Manager
    void Start ()
    {
        // Fetched once at start; gameOver relies on a GameControllerScript being present in the
        // scene.
        gameManager = FindObjectOfType<GameControllerScript>();
    }
    

    //If hit the player call the gameover
    void OnTriggerEnter(Collider other)
    {
        // Either tag ends the game. A body may enter through a child collider tagged
        // playerCollider.
        if (other.gameObject.CompareTag("playerCollider") || other.gameObject.CompareTag("Player"))
        {
            gameManager.gameOver();
        }
    }

}
