/*
 * Moves a bulldozer's arm and cup from UI buttons without physics. startRotating stores a button
 * value from 1 to 4 and starts motion, FixedUpdate turns the matching part each physics step until
 * its limit, and stopRotating halts it. While a button is held, the part wears a shared outline
 * material carrying the part's own texture, and its previous material is put back on release. The
 * first release of each value raises a static event, and a tutorial event can clear that record so
 * releases count again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class bullDozerControllerWithoutPhysics : MonoBehaviour {

	[Header(" ------------ Player --------------- ")]
	public GameObject player;

	[Header(" ------- Controller Objects -------- ")]
	public GameObject bullDozerArm;
	public GameObject bullDozerCup;
	public float armDownLimit;
	/// <summary>
	/// Values 1 and 2 turn the arm toward armUpLimit and armDownLimit, and 3 and 4 turn the cup
	/// toward cupDownLimit and cupUpLimit; any other value moves and outlines nothing.
	/// </summary>
	private int canvasButtonValue;
	private bool playerNeedsRotation;
	private int collisionValue;

	[Header(" ---- Material To Be Changed With - ")]
	public Material toBeChangeWith;
	private Material tempMaterial;

	[Header(" ------ Torque Values  ------------- ")]
	public float bullDozerArmTorqueValue = 10f;
	public float bullDozerCupTorqueValue = 10f;

	[Header(" ----- Limiting Contraints --------- ")]
	public float armUpLimit = -0.5f;
	public float cupUpLimit = -0.5f;
	public float cupDownLimit = 0.3f;

	// For Task Analysis or Logs
	private List<int> CanvasbuttonsPressed = new List<int>();
	public delegate void bullDozerButtonEventHandler();
	public static event bullDozerButtonEventHandler bullDozerButtonEventPublisher;
	private List<int> materialsChangedList = new List<int>();

	void Awake () {
		tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler (deactivateDelegate);
		tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler (makingListEmpty);
		// This writes to the shared material asset once, so every part that later wears it shows
		// the same _Outline setting.
		toBeChangeWith.SetFloat("_Outline", 0.0021f);
	}

	void Start () 
	{
		playerNeedsRotation = false;
	}

	void FixedUpdate () {
		if (playerNeedsRotation) {
			switch (canvasButtonValue) {
			case 1:
				// The limits are compared with the x component of the local rotation quaternion,
				// not with an angle, so they lie between -1 and 1. Time.deltaTime here is the
				// fixed step, so a torque value of 10 at a 0.02 s step turns 0.2 degrees per step.
				if(bullDozerArm.transform.localRotation.x > armUpLimit){
					bullDozerArm.transform.Rotate (-bullDozerArmTorqueValue * Time.deltaTime, 0f, 0f);
				}
				print("arm moving up");
				break;
			case 2:
				if(bullDozerArm.transform.localRotation.x < armDownLimit){
					bullDozerArm.transform.Rotate (bullDozerArmTorqueValue * Time.deltaTime, 0f, 0f);
				}
				break;
			case 3:
				if(bullDozerCup.transform.localRotation.x < cupDownLimit){
					bullDozerCup.transform.Rotate (bullDozerCupTorqueValue * Time.deltaTime, 0f, 0f);
				}
				break;
			case 4:
				if(bullDozerCup.transform.localRotation.x > cupUpLimit){
					bullDozerCup.transform.Rotate (-bullDozerCupTorqueValue * Time.deltaTime, 0f, 0f);
				}
				break;
			}

		}
	}

	public void startRotating(int val){
		// The list holds at most one value and is never empty again after the first press. Each
		// later press therefore first writes tempMaterial back onto the part of the previous
		// value, which undoes an outline left by a press with no matching stop.
		if (materialsChangedList.Count == 0) {
			materialsChangedList.Add (val);
		} 
		else{
			changeMaterialToOld ();
			materialsChangedList.Clear ();
			materialsChangedList.Add (val);
		}
		canvasButtonValue = val;
		playerNeedsRotation = true;
		changeMaterialToNew();
	}

	public void stopRotating(){
		playerNeedsRotation = false;
		changeMaterialToOld ();
		// The value is recorded and the event raised only on the first release of each value since
		// the last makingListEmpty.
		if (CanvasbuttonsPressed.Contains (canvasButtonValue)) {
		} else {
			CanvasbuttonsPressed.Add (canvasButtonValue);
			if (bullDozerButtonEventPublisher != null) {
				bullDozerButtonEventPublisher ();
			}
		}
	}

	void changeMaterialToNew(){
		switch (canvasButtonValue) {
		case 1:
			tempMaterial = bullDozerArm.GetComponent<Renderer>().material;
			// The shared outline material takes the part's texture, so the part keeps its look
			// under the outline.
			toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer>().material.mainTexture;
			bullDozerArm.GetComponent<Renderer>().material = toBeChangeWith;
			break;
		case 2:
			tempMaterial = bullDozerArm.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = bullDozerArm.GetComponent<Renderer>().material.mainTexture;
			bullDozerArm.GetComponent<Renderer>().material = toBeChangeWith;
			break;
		case 3:
			tempMaterial = bullDozerCup.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer>().material.mainTexture;
			bullDozerCup.GetComponent<Renderer>().material = toBeChangeWith;
			break;
		case 4:
			tempMaterial = bullDozerCup.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = bullDozerCup.GetComponent<Renderer>().material.mainTexture;
			bullDozerCup.GetComponent<Renderer>().material = toBeChangeWith;
			break;
		}
	}

	void changeMaterialToOld(){
		switch (canvasButtonValue) {
		case 1:
			bullDozerArm.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 2:
			bullDozerArm.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 3:
			bullDozerCup.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 4:
			bullDozerCup.GetComponent<Renderer>().material = tempMaterial;
			break;
		}
	}

	public void collisionTookPlace(int val){
		collisionValue = val;
	}

	public void makingListEmpty(){
		CanvasbuttonsPressed.Clear ();
	}

	/// <summary>
	/// Loads the scene at build index 0.
	/// </summary>
	public void mainMenu (){
		Application.LoadLevel (0);
	}

	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy(){
		deactivateDelegate();
	}

	/// <summary>
	/// This runs both from the tutorial's unsubscribe event and from OnDestroy; removing a handler
	/// that is no longer attached does nothing, so the second call has no effect.
	/// </summary>
	public void deactivateDelegate(){
		tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler (deactivateDelegate);
		tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler (makingListEmpty);
	}
}
