/*
 * Moves the fork lifter up and down along its local z axis while a UI button is held, and attaches
 * or drops the load with a FixedJoint based on fork height and contact. liftForK and stopForkLift
 * set the direction and the held flag that Update reads each frame. forkLiftAttachObject reports
 * contact through collisionTookPlace, and a timer checks once a second whether to create or remove
 * the joint. The first release of each direction raises a static event, and the tutorial can empty
 * the list so the event fires again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class forkLiftControllerScript : MonoBehaviour {

	[Header(" ----- Controller Objects -----")]
	public GameObject forkLifter;

	[Header(" ----- Objects Needed For GamePlay ---- ")]
	public GameObject objectToLift;
	public GameObject objectWithWhichToConnect;

	FixedJoint objectToLiftFixedJoint;

	bool playerNeedsSomething;
	int directionOfLift;

	[Header(" ----- AddForce Value ---------")]
	public float addForceValue = 0.002f;

	[Header(" ----- Contraints ---------")]
	public float upwardContraints = 0.276f;
	public float downwardContraints = -0.130f;
	public float objectToLiftfixedJointAttachedHeight = 3;
	public float objectToLiftFixedJointRemoveHeight = -0.02f;

	Rigidbody forkLifterRigidBody;

	int collisionValue;
	bool objectLocked;

	public GameControllerScript gameManager;

	List<int> CanvasbuttonsPressed = new List<int>();
	public delegate void forkLiftButtonEventHandler ();

	public static event forkLiftButtonEventHandler forkLiftButtonEventPublisher;

	private void Awake()
	{

		tutorialController.emptyListEventPublisher += makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
	}
	// Use this for initialization
	void Start () {
	
		playerNeedsSomething = false;

		forkLifterRigidBody = forkLifter.GetComponent<Rigidbody> ();

		gameManager = FindObjectOfType<GameControllerScript> ();

		InvokeRepeating ("checkingPlayerStatus", 3, 1);

	}

	// Update is called once per frame
	void Update () {
	
		if (playerNeedsSomething) {

			switch (directionOfLift) {
			
			case 1 :
				{//Lifting the fork lift up

					// The limit is checked before stepping, so the fork can end one step past it:
					// from 0.275 with a step of 0.002, it stops at 0.277. Movement happens once
					// per frame, so its speed follows the frame rate.
					if (forkLifter.transform.localPosition.z < upwardContraints) {
					
						forkLifter.transform.localPosition = new Vector3 (forkLifter.transform.localPosition.x, forkLifter.transform.localPosition.y, forkLifter.transform.localPosition.z + addForceValue);
					}
					break;
				}
			case 2:
				{

					if (forkLifter.transform.localPosition.z > downwardContraints) {
					
						forkLifter.transform.localPosition = new Vector3 (forkLifter.transform.localPosition.x, forkLifter.transform.localPosition.y, forkLifter.transform.localPosition.z - addForceValue);
					}
					break;
				}

			}
		}
	
	}

	public void liftForK(int direction){

		directionOfLift = direction;
		playerNeedsSomething = true;

	}

	public void stopForkLift(){
		playerNeedsSomething = false;

		if (CanvasbuttonsPressed.Contains (directionOfLift)) {
		
		} else {

			CanvasbuttonsPressed.Add (directionOfLift);

			if (forkLiftButtonEventPublisher != null) {

				forkLiftButtonEventPublisher ();
			}
		
		}


	}

	/// <summary>
	/// Value 1 arrives on every physics step of contact, so objectLocked stops the prompt from
	/// being rewritten each step; value 2 hides the prompt and allows it again.
	/// </summary>
	public void collisionTookPlace(int val){

		collisionValue = val;

		if (val == 1) {
			
			if (!objectLocked) {
				objectLocked = true;

				gameManager.objectiveElements[0].SetActive(true);
				gameManager.objectiveElements[1].GetComponent<Text>().text = "Lift Up To Lock The Object";
			}

		}else{

			gameManager.objectiveElements[0].SetActive(false);

			objectLocked = false;

		}

	}

	void checkingPlayerStatus(){


		if (!playerNeedsSomething) {



		}
		if (objectToLift == null) {

			return;

		}

		// Lowering the fork below the release height removes the joint and restores gravity, so
		// the load drops. This height test and the attach test below exclude each other, so a
		// joint destroyed here, which is only removed at the end of the frame, is never seen by
		// the attach branch in the same call.
		if(forkLifter.transform.localPosition.z < objectToLiftFixedJointRemoveHeight && objectToLift.GetComponent<FixedJoint>() != null){

			objectToLiftFixedJoint = objectToLift.gameObject.GetComponent<FixedJoint>();
			Destroy (objectToLiftFixedJoint);

			objectToLift.GetComponent<Rigidbody> ().useGravity = true;


		}


		if (collisionValue == 1) {

			if (forkLifter.transform.localPosition.z > objectToLiftFixedJointRemoveHeight && objectToLift.GetComponent<FixedJoint>() == null) {

				// The load must also be above local height 3 before it is jointed to the lifter's
				// Rigidbody, with gravity off so it follows the forks.
				if (objectToLift.transform.localPosition.y > 3) {
					
					objectToLift.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
					objectToLift.GetComponent<Rigidbody> ().useGravity = false;

					objectToLift.gameObject.AddComponent<FixedJoint> ();
					objectToLift.GetComponent<FixedJoint> ().connectedBody = forkLifter.gameObject.GetComponent<Rigidbody> ();

					objectLocked = true;

					gameManager.objectiveElements[0].SetActive(true);
					gameManager.objectiveElements[1].GetComponent<Text>().text = "Object Locked, Good To Go";

					// disableInstructions hides the message three seconds later and clears
					// objectLocked.
					Invoke ("disableInstructions", 3);
				}
			}
		}
	}

	void disableInstructions(){

		objectLocked = false;

		FindObjectOfType<GameControllerScript> ().objectiveElements [0].SetActive (false);
	}

	public void makingListEmpty(){

		CanvasbuttonsPressed.Clear();
	}

	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy(){
		delegateUnsubscriber();
	}

	public void delegateUnsubscriber(){

		tutorialController.emptyListEventPublisher -= makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
	}

	public void mainMenu(){

		Application.LoadLevel (0);
	}
}
