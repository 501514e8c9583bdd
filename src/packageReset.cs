using UnityEngine;

public class packageReset : MonoBehaviour {

	//Object to Reset its rotaion and position.
	public GameObject objectToReset;
	Vector3 initialRotation;
	Vector3 initialPosition;
	
	private void Start()
	{
		//Saved the initial position of the object
		initialRotation = objectToReset.transform.localEulerAngles;
		initialPosition = objectToReset.transform.localPosition;
	}
	//This function is called when the reset button is called.
	public void resetPackage ()
	{
		objectToReset.transform.localEulerAngles = initialRotation;
		objectToReset.transform.localPosition = initialPosition;
	}
}
