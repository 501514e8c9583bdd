using UnityEngine;

/// <summary>
/// Shows a two-second warning on the objective panel when this object hits the excavator's bucket.
/// </summary>
public class displayWarning : MonoBehaviour {

	public GameControllerScript gameManager;

	// Use this for initialization
	void Start () {
		gameManager = FindObjectOfType<GameControllerScript> ();
	}
	
	void OnCollisionEnter (Collision other) {
		if (other.gameObject.CompareTag ("excavatorBucket") || other.gameObject.CompareTag ("bucketColliders")) {
			print ("excavator bucket collision took place blue outline");
			FindObjectOfType<GameControllerScript> ().objectiveElements [0].SetActive (true);
			FindObjectOfType<GameControllerScript> ().objectiveElements [1].GetComponent<UnityEngine.UI.Text> ().text = "Don't Damage The Excavator, Avoid Blue Outline";
			// Each hit starts the two seconds over, so an earlier hit's hide call cannot cut a newer
			// warning short.
			CancelInvoke ("deactiveWarning");
			Invoke ("deactiveWarning", 2f);
		}
	}

	void deactiveWarning(){
		FindObjectOfType<GameControllerScript> ().objectiveElements [0].SetActive (false);
	}
}
