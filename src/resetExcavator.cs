/*
 * Moves the excavator to the marker transform's world position and rotation on resetPosition.
 */
using UnityEngine;

public class resetExcavator : MonoBehaviour {

	public Transform positionToChangeWith;
	public Transform excavator;

	public void resetPosition(){

		excavator.transform.position = positionToChangeWith.transform.position;
		excavator.eulerAngles = positionToChangeWith.eulerAngles;

	}
}
