/*
 * Reports contact with the rotation stop to the excavator controller: 1 on each physics step of
 * contact and 2 when contact ends.
 */
using UnityEngine;

public class excavatorLimitingRotation : MonoBehaviour {

	public GameObject excavatorController;

	private void OnCollisionStay(Collision other)
	{

		// The tag must match its spelling in the project, "excavatro".
		if (other.gameObject.CompareTag ("excavatroLimitingRotation")) {

			excavatorController.SendMessage ("collisionTookPlace", 1);

		}

	}

	private void OnCollisionExit(Collision other)
	{

		if (other.gameObject.CompareTag ("excavatroLimitingRotation")) {

			excavatorController.SendMessage ("collisionTookPlace", 2);

		}

	}
}
