/*
 * Reports fork contact to the fork-lift controller through SendMessage: 1 on each physics step of
 * contact and 2 when it ends. The controller uses these values to decide when to attach the load.
 */
using UnityEngine;

public class forkLiftAttachObject : MonoBehaviour {

	public GameObject forkLiftController;

	private void OnCollisionEnter(Collision other)
	{

		if (other.gameObject.CompareTag ("forkLiftForks")) {
		
			print ("collision took place enter ");
		}

	}

	private void OnCollisionStay(Collision other)
	{

		if (other.gameObject.CompareTag ("forkLiftForks")) {
			
			forkLiftController.SendMessage ("collisionTookPlace", 1);
			print ("collision took place ");
		
		}

	}

	private void OnCollisionExit(Collision other)
	{

		if (other.gameObject.CompareTag ("forkLiftForks")) {
			
			forkLiftController.SendMessage ("collisionTookPlace", 2);

			print ("collision exited ");

		}

	}

}
