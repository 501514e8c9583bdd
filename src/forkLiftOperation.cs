/*
 * Marks a liftable object in one of two modes. As an assigner, it hands itself to the fork-lift
 * controller when it touches the tagged object; otherwise it enables its minimap marker when the
 * engine starts. Both static subscriptions are made in Awake and removed together by
 * deactivateDelagates.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class forkLiftOperation : MonoBehaviour {

	[Header (" forkLift Controller Script ")]
	public forkLiftControllerScript forkliftController;

	[Header (" All Objects To Lift ")]
	public GameObject[] objectsToLift;
	[Header (" Object Assigner, No Other Functionality Of This Script Wil Be Utilized, Just This GameObject Will Be Assigned To ForkLift")]
	public bool isObjectAssigner;
	public string objectAssignerTag;

	[Header (" Game Objectives For MiniMap ")]
	public GameObject[] objectiveSpots;
	[Header (" FadeIn Image ")]
	public GameObject fadeIn;
	[Header (" Starts Array Pos 0 ")]
	public int objectsToDeactivate;
	[Header (" Starts after above value ")]
	public int objectsToActivate;

	float timer;

	[Header("Update Info Panel")]
	public bool updateInfoPanel;
	public int infoPanelImageNumber;
	// Use this for initialization
	void Awake () {

		// Subscribes to static events in Awake; deactivateDelagates removes both.
		GameControllerScript.engineHasStartedPublisher += activateMinimapObjective;
		GameControllerScript.deactivateAllDelegatesEventPublisher += deactivateDelagates;
	}



	private void OnCollisionEnter(Collision other)
	{
		if (isObjectAssigner && other.gameObject.CompareTag (objectAssignerTag)) {

			forkliftController.GetComponent<forkLiftControllerScript> ().objectToLift = this.gameObject;
			// Replaces the release height with 0.2, so checkingPlayerStatus drops this object once
			// the fork goes below 0.2.
			forkliftController.GetComponent<forkLiftControllerScript> ().objectToLiftFixedJointRemoveHeight = 0.2f;
		}

	}

	private void activateMinimapObjective(){

		// Assigners never show a marker; only objectiveSpots[0] is used.
		if (!isObjectAssigner) {
		
			objectiveSpots [0].GetComponent<bl_MiniMapItem> ().enabled = true;
		}
	}

	public void deactivateDelagates(){

		GameControllerScript.deactivateAllDelegatesEventPublisher -= deactivateDelagates;
		GameControllerScript.engineHasStartedPublisher -= activateMinimapObjective;
	}

}
