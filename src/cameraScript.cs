using UnityEngine;

public class cameraScript : MonoBehaviour {

	public GameObject player;
	public float x;
	public float y;
	public float z;
	Vector3 checking = new Vector3 ();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Places the camera at a fixed offset from the player with no smoothing: x and z are
		// subtracted, y is added.
		checking = new Vector3 ();
		checking.z = player.transform.position.z - z;
		checking.x = player.transform.position.x - x;
		checking.y = player.transform.position.y + y;
		transform.position = checking;
	}
}
