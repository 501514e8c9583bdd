using UnityEngine;

/// <summary>
/// This Script is the controller for the main menu.
/// </summary>

public class mainMenuController : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Loads by build index; 0 is the index the mixer script's mainMenu also loads.
	/// </summary>
	public void loadLevel(int level){
        Application.LoadLevel (level);
	}
}
