/*
 * Operates a crane from UI buttons without physics. startOperating picks a button value,
 * FixedUpdate moves the matching part each physics step, and stopOperating halts it. Values 1–2
 * swing the body, 3–4 tilt arm1, 5–6 slide arm2 to arm4, 7–8 lower or raise the feet, and 9–10
 * change the rope through the coil script. Held parts wear a shared outline material that is
 * removed on release. Releasing a feet button can also swap driving buttons for crane buttons and
 * hand vehicle control over, and the first release of each value raises a static event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class craneControllerWithoutPhysics : MonoBehaviour {

	[Header(" -------- Drag Player Here -------- ")]
	public GameObject player;
	[Header(" -------- Controller Objects ------ ")]
	public GameObject body;
	public GameObject arm1;
	public GameObject arm2;
	public GameObject arm3;
	public GameObject arm4;
	public GameObject feet1;
	public GameObject feet2;
	public GameObject hook;
	public GameObject rope;
	public GameObject coil;
	[Header(" ----- Controller Canvas -----------")]
	public GameObject controllerCanvas;
	/// <summary>
	/// Start refills this from controllerCanvas's children in hierarchy order, replacing whatever
	/// the inspector held, so an index here is a child index.
	/// </summary>
	public GameObject[] controllerCanvasButtons;
	[Header(" ----- Rcc Canvas Buttons ----------")]
	public GameObject[] rccCanvasControllerButtons;
	[Header(" ---- Material To Be Changed With - ")]
	public Material materialToBeChangeWith;
	/// <summary>
	/// There is a single slot, so it matches only the part of the current canvasButtonValue.
	/// </summary>
	private Material tempMaterial;
	private int canvasButtonValue;
	private bool playerNeedsSomething;
	private AudioSource feetLiftSound;
	/// <summary>
	/// The first LogicRopeWithCoil in the scene, found once in Start; values 9 and 10 change its
	/// rope extension directly.
	/// </summary>
	private LogicRopeWithCoil coilScript;

	[Header(" ------------- Forces ------------- ")]
	public float bodyTorqueValue = 20f;
	public float arm1TorqueValue = 6f;
	public float arm4AddForceValue = 10f;
	public float feetAddForceValue = 10f;



	[Header(" ------- Limiting Constraints ----- ")]
	public float arm1UpLimit = 60f;
	public float arm1DownLimit = 6f;

	public float arm2ForwardLimit = 11.53f;
	public float arm2BackwardLimit = 4.61f;
	public float arm3ForwardLimit = 7.66f;
	public float arm3BackwardLimit = 0.66f;
	public float arm4ForwardLimit = 7f;
	public float arm4BackwardLimit = 0.51f;

	public float feetUpLimit = 0.5f;
	public float feetDownLimit = 0.08f;

	// For Task Analysis or Logs
	private List<int> CanvasbuttonsPressed = new List<int>();
	public delegate void craneButtonEventHandler();
	public static event craneButtonEventHandler craneButtonEventPublisher;
	private List<int> materialsChangedList = new List<int>();

	void Awake () {
		tutorialController.emptyListEventPublisher += new tutorialController.emptyListEventHandler (makingListEmpty);
		tutorialController.unsubscribeTutorialEventPublisher += new tutorialController.unsubscribeTutorialEventHandler (delegateUnsubscriber);
		// This writes to the shared material asset, so every outlined part shows the same _Outline
		// setting.
		materialToBeChangeWith.SetFloat("_Outline", 0.05f);
	}

	void Start () {
		playerNeedsSomething = false;
		controllerCanvasButtons = new GameObject[controllerCanvas.transform.childCount];

		for(int i=0;i < controllerCanvasButtons.Length;i++){
			controllerCanvasButtons [i] = controllerCanvas.transform.GetChild (i).gameObject;
		}

		feetLiftSound = GetComponent<AudioSource> ();
		coilScript = FindObjectOfType<LogicRopeWithCoil> ();
	}

	void FixedUpdate () {
		if (playerNeedsSomething) {
			switch (canvasButtonValue) {
			case 1:
				// Time.deltaTime inside FixedUpdate is the fixed step, so 20 at a 0.02 s step
				// turns the body 0.4 degrees per step, with no limit in either direction.
				body.transform.Rotate (0f, -bodyTorqueValue * Time.deltaTime, 0f);
				break;
			case 2:
				body.transform.Rotate (0f, bodyTorqueValue * Time.deltaTime, 0f);
				break;
			case 3:
				// localEulerAngles.z is read in the 0 to 360 range, so arm1 moves between 6 and 60
				// degrees by default. The check comes before the step, so the arm can end up to
				// one step past a limit.
				if (arm1.transform.localEulerAngles.z < arm1UpLimit) {
					arm1.transform.Rotate (0f, 0f, arm1TorqueValue * Time.deltaTime);
				}
				break;
			case 4:
				if (arm1.transform.localEulerAngles.z > arm1DownLimit) {
					arm1.transform.Rotate (0f, 0f, -arm1TorqueValue * Time.deltaTime);
				}
				break;
			case 5:
				// The sections slide a fixed 0.01 local units per physics step, not scaled by
				// time, and each stops at its own limit. With the defaults, arm2 needs 692 steps
				// across its range, arm3 700 and arm4 649, so arm4 stops first.
				if (arm2.transform.localPosition.x < arm2ForwardLimit) {
					arm2.transform.localPosition = new Vector3 (arm2.transform.localPosition.x + 0.01f, arm2.transform.localPosition.y, arm2.transform.localPosition.z);
				}
				if (arm3.transform.localPosition.x < arm3ForwardLimit) {
					arm3.transform.localPosition = new Vector3 (arm3.transform.localPosition.x + 0.01f, arm3.transform.localPosition.y, arm3.transform.localPosition.z);
				}
				if (arm4.transform.localPosition.x < arm4ForwardLimit) {
					arm4.transform.localPosition = new Vector3 (arm4.transform.localPosition.x + 0.01f, arm4.transform.localPosition.y, arm4.transform.localPosition.z);
				}
					break;
			case 6:
				if (arm2.transform.localPosition.x > arm2BackwardLimit) {
					arm2.transform.localPosition = new Vector3 (arm2.transform.localPosition.x - 0.01f, arm2.transform.localPosition.y, arm2.transform.localPosition.z);
				}
				if (arm3.transform.localPosition.x > arm3BackwardLimit) {
					arm3.transform.localPosition = new Vector3 (arm3.transform.localPosition.x - 0.01f, arm3.transform.localPosition.y, arm3.transform.localPosition.z);
				}
				if (arm4.transform.localPosition.x > arm4BackwardLimit) {
					arm4.transform.localPosition = new Vector3 (arm4.transform.localPosition.x - 0.01f, arm4.transform.localPosition.y, arm4.transform.localPosition.z);
				}
				break;
			case 7:
				// Only feet1 is checked, and feet2 moves by the same amount. Lowering goes 0.01
				// per step, so going from 0.5 down to 0.08 takes about 42 steps.
				if (feet1.transform.localPosition.y > feetDownLimit) {
					feet1.transform.localPosition = new Vector3 (feet1.transform.localPosition.x, feet1.transform.localPosition.y - 0.01f , feet1.transform.localPosition.z);
					feet2.transform.localPosition = new Vector3 (feet2.transform.localPosition.x, feet2.transform.localPosition.y - 0.01f , feet2.transform.localPosition.z);
				}
				break;
			case 8:
				if (feet1.transform.localPosition.y < feetUpLimit) {
					// Raising goes 0.05 per step, five times faster, so the same 0.42 range takes
					// about 9 steps.
					feet1.transform.localPosition = new Vector3 (feet1.transform.localPosition.x, feet1.transform.localPosition.y + 0.05f, feet1.transform.localPosition.z);
					feet2.transform.localPosition = new Vector3 (feet2.transform.localPosition.x, feet2.transform.localPosition.y + 0.05f , feet2.transform.localPosition.z);
				}
				break;
			case 9:
				// No clamp is applied to the extension here.
				coilScript.m_fRopeExtension += Time.deltaTime * coilScript.RopeExtensionSpeed;
				break;
			case 10:
				coilScript.m_fRopeExtension -= Time.deltaTime * coilScript.RopeExtensionSpeed;
				break;
			}
		}
	}

	public void startOperating(int val){
		// The list holds at most one value and stays non-empty after the first press. Each later
		// press first restores tempMaterial onto the previous value's part, which clears an
		// outline left by a press with no matching stop.
		if (materialsChangedList.Count == 0) {
			materialsChangedList.Add (val);
		} else {
			changeMaterialToOld ();
			materialsChangedList.Clear ();
			materialsChangedList.Add (val);
		}
		// The feet can only be lowered while the RCC speed is below 4. Otherwise the objective
		// panel shows a warning instead, and only the outline still plays.
		if (val == 7) {
			// If this check fails, canvasButtonValue and playerNeedsSomething keep their previous
			// values.
			if (player.GetComponent<RCC_CarControllerV3> ().speed < 4f) {
				canvasButtonValue = val;
				playerNeedsSomething = true;
			} else {
				FindObjectOfType<GameControllerScript> ().objectiveElements [0].SetActive (true);
				FindObjectOfType<GameControllerScript> ().objectiveElements [1].GetComponent<Text> ().text = "Speed Must Be Lower Than 2 km/h";
			}
		} else {
			canvasButtonValue = val;
			playerNeedsSomething = true;
		}
		// && binds tighter than ||, so the sound plays when lowering was accepted (value 7 at a
		// speed below 4) or on any raise (value 8).
		if (val == 7 && player.GetComponent<RCC_CarControllerV3> ().speed < 4f || val == 8) {
			feetLiftSound.Play ();
		}
		changeMaterialToNew ();
	}

	public void stopOperating(){
		changeMaterialToOld ();
		playerNeedsSomething = false;
		// The value is recorded and the event raised only on the first release of each value since
		// the last makingListEmpty.
		if (CanvasbuttonsPressed.Contains (canvasButtonValue)) {
		} else {
			CanvasbuttonsPressed.Add (canvasButtonValue);
			if (craneButtonEventPublisher != null) {
				craneButtonEventPublisher ();
			}
		}
		// Driving mode returns only when the feet button is released with feet1 above 0.4.
		// Otherwise the crane buttons stay as they are.
		if (canvasButtonValue == 8) {
			if (feet1.transform.localPosition.y > 0.4f) {
				for (int i = 0; i < rccCanvasControllerButtons.Length; i++) {
					rccCanvasControllerButtons [i].SetActive (true);
				}
				// Because Start sized the array from childCount, this bound skips the last three
				// children, and button 1 is shown again afterwards.
				for (int i = 0; i < controllerCanvas.transform.childCount - 3; i++) {
					controllerCanvasButtons [i].gameObject.SetActive (false);
				}
				player.GetComponent<RCC_CarControllerV3> ().canControl = true;
				controllerCanvasButtons [1].SetActive (true);
			}
		} else if (canvasButtonValue == 7) {
			// In scene 21 there is no feet or speed check, and vehicle control is left unchanged.
			// Buttons 0 up to the number of distinct values released so far are shown, so new
			// buttons appear one at a time as buttons are used.
			if (Application.loadedLevel == 21) {
				for (int i = 0; i < rccCanvasControllerButtons.Length; i++) {
					rccCanvasControllerButtons [i].SetActive (false);
				}
				for (int i = 0; i <= CanvasbuttonsPressed.Count; i++) {
					controllerCanvasButtons [i].SetActive (true);
				}
				controllerCanvasButtons [0].SetActive (true);
				controllerCanvasButtons [1].SetActive (false);
			} else if (feet1.transform.localPosition.y < 0.17f && player.GetComponent<RCC_CarControllerV3> ().speed < 4f) {
				for (int i = 0; i < controllerCanvasButtons.Length; i++) {
					controllerCanvasButtons [i].SetActive (true);
				}
				for (int i = 0; i < rccCanvasControllerButtons.Length; i++) {
					rccCanvasControllerButtons [i].SetActive (false);
				}
				player.GetComponent<RCC_CarControllerV3> ().canControl = false;
				controllerCanvasButtons [0].SetActive (true);
				controllerCanvasButtons [1].SetActive (false);
			}
		}
	}

	void changeMaterialToNew(){
		switch (canvasButtonValue) {
		case 1:
			tempMaterial = body.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = body.GetComponent<Renderer>().material.mainTexture;
			body.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 2:
			tempMaterial = body.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = body.GetComponent<Renderer>().material.mainTexture;
			body.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 3:
			tempMaterial = arm1.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer>().material.mainTexture;
			arm1.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 4:
			tempMaterial = arm1.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = arm1.GetComponent<Renderer>().material.mainTexture;
			arm1.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 5:
			tempMaterial = arm4.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer>().material.mainTexture;
			arm4.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 6:
			tempMaterial = arm4.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = arm4.GetComponent<Renderer>().material.mainTexture;
			arm4.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		// For values 7 and 8 the outline goes on both feet, but only feet1's material is saved, so
		// changeMaterialToOld puts feet1's material on both feet.
		case 7:
			tempMaterial = feet1.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer>().material.mainTexture;
			feet1.GetComponent<Renderer>().material = materialToBeChangeWith;
			feet2.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 8:
			tempMaterial = feet1.GetComponent<Renderer>().material;
			materialToBeChangeWith.mainTexture = feet1.GetComponent<Renderer>().material.mainTexture;
			feet1.GetComponent<Renderer>().material = materialToBeChangeWith;
			feet2.GetComponent<Renderer>().material = materialToBeChangeWith;
			break;
		case 9:
			// Rope values 9 and 10 neither outline nor restore anything, so tempMaterial keeps
			// whatever was saved last.
			break;
		case 10:
			break;
		}
	}

	void changeMaterialToOld(){
		switch (canvasButtonValue) {
		case 1:
			body.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 2:
			body.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 3:
			arm1.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 4:
			arm1.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 5:
			arm4.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 6:
			arm4.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 7:
			feet1.GetComponent<Renderer>().material = tempMaterial;
			feet2.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 8:
			feet1.GetComponent<Renderer>().material = tempMaterial;
			feet2.GetComponent<Renderer>().material = tempMaterial;
			break;
		case 9:
			break;
		case 10:
			break;
		}
	}

	public void makingListEmpty(){
		// Called through tutorialController's empty-list event; after this, every button's next
		// release raises craneButtonEventPublisher again.
		CanvasbuttonsPressed.Clear ();
	}

	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy(){
		delegateUnsubscriber();
	}

	/// <summary>
	/// This runs from the tutorial's unsubscribe event and again from OnDestroy; removing a handler
	/// that is already gone does nothing.
	/// </summary>
	public void delegateUnsubscriber(){
		tutorialController.emptyListEventPublisher -= new tutorialController.emptyListEventHandler(makingListEmpty);
		tutorialController.unsubscribeTutorialEventPublisher -= new tutorialController.unsubscribeTutorialEventHandler (delegateUnsubscriber);
	}

	/// <summary>
	/// Loads the scene at build index 0.
	/// </summary>
	public void mainMenu(){
		Application.LoadLevel (0);
	}
}
