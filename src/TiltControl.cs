using UnityEngine;

public class TiltControl : MonoBehaviour
{
	public wheelBarrowController wheelController;

    // Use this for initialization
    void Start ()
	{
		// The first controller found in the scene is used; with none, Update will throw.
		wheelController = FindObjectOfType<wheelBarrowController> ();
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Sideways device tilt goes straight into the controller's xinput each frame with no
		// scaling or dead zone.
		wheelController.xinput = Input.acceleration.x;
	}
}
