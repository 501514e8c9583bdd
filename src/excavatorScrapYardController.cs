/*
 * Controls a scrap-yard excavator from UI buttons without physics. startRotating selects a part
 * and swaps in a highlight material. FixedUpdate turns that part each physics step within limits,
 * and stopRotating restores the material and records the button. The five claws open and close
 * together, with only the first claw checked against the limits. While the car controller reports
 * speed above 2, the track texture scrolls along its vertical axis.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


/// <summary>
/// The excavatorControllerWithoutPhysics button scheme with a grab: 1/2 turn the body about local
/// z, 3/4 the arm, 5/6 the claws, 7/8 the forearm. Other values move nothing but are still
/// reported in stopRotating.
/// </summary>
public class excavatorScrapYardController : MonoBehaviour {

	[Header(" ----- Controller Objects ------ ")]
	public GameObject excavatorBody;
	public GameObject excavatorArm;
	public GameObject excavatorForeArm;


	public GameObject clawParent;
	public GameObject claw1;
	public GameObject claw2;
	public GameObject claw3;
	public GameObject claw4;
	public GameObject claw5;


	[Header(" - Excavator Track as Wheels -- ")]
	public GameObject excavatorTrack;
	/// <summary>
	/// Last known drive direction, kept when the car controller reports direction 0, so the track
	/// keeps scrolling the same way.
	/// </summary>
	private bool isForwardMoving;

	[Header("- Material To Be Changed With - ")]
	public Material toBeChangeWith;

	/// <summary>
	/// One slot for the material the selected part had before highlighting. It must be put back
	/// before another part is highlighted.
	/// </summary>
	private Material tempMaterial;

	[Header(" ----- Torque Values ---------- ")]
	public float excavatorBodyTorqueValue = 20;
	public float excavatorArmTorqueValue = 10;
	public float excavatorForeArmTorqueValue = 15;
	public float excavatorClawTorqueValue = 20;

	// THIS CODE IS RESPONSIBLE FOR COUNTING, WHETHER THE SUFFICIENT BUTTONS HAVE BEEN PRESSED OR NOT ...

	public delegate void excavatorButtonEventHandler();
	/// <summary>
	/// Raised from stopRotating on the first release of each button value since
	/// CanvasbuttonsPressed was last cleared.
	/// </summary>
	public static event excavatorButtonEventHandler excavatorButtonEventPublisher;

	public delegate void excavatorBucketControllerEventHandler();
	public static event excavatorBucketControllerEventHandler excavatorBucketControllerEventPublisher;

	/// <summary>
	/// Distinct button values released so far; duplicates are skipped and makingListEmpty empties
	/// the list.
	/// </summary>
	private List<int> CanvasbuttonsPressed=new List<int>();

	/// <summary>
	/// Holds at most one value. Only whether it is empty matters, to tell the first press from
	/// later ones.
	/// </summary>
	private List<int> materialsChangedList=new List<int>();

	[Header(" ---- Limiting Contraints ----- ")]
	public float armUpLimit = 0.125f;
	public float armDownLimit = -0.235f;
	public float foreArmCloseLimit = 0.27f;
	public float foreArmFarLimit = -0.716f;

	/// <summary>
	/// Compared with claw1's localRotation.y. For a turn only about y, 0.822 is sin(angle/2) for
	/// about 110 degrees and -0.269 for about -31 degrees.
	/// </summary>
	public float clawClosingLimit = 0.822f;
	public float clawOpeningLimit = -0.269f;



	private void Awake()
	{
		// delegateUnsubscriber removes both handlers again.
		tutorialController.emptyListEventPublisher += makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
	}

	//---------------------------------------------------------------------------


	private int canvasButtonValue;
	/// <summary>
	/// Set by startRotating and cleared by stopRotating; while it is true, FixedUpdate moves the
	/// part chosen by canvasButtonValue.
	/// </summary>
	private bool playerNeedsRotation;

	public GameObject player;
	private int collisionValue;

	private bool bucketControllerDelegateCallOnce=true;


	// Use this for initialization
	void Start () {

		// Set once here and not rewritten each step, so a later change to _Outline on the shared
		// material persists.
		toBeChangeWith.SetFloat("_Outline",0.0005f);

		playerNeedsRotation = false;

	}

	void FixedUpdate () {


		if (playerNeedsRotation) {

			// The pairs 1/2, 3/4, 5/6 and 7/8 each drive one part in opposite directions; other
			// values move nothing.
			switch (canvasButtonValue) {

			case 1:
				// The body turns about local z here, with no limit.
				excavatorBody.transform.Rotate (0, 0,-excavatorBodyTorqueValue*Time.deltaTime);
				break;

			case 2:
				excavatorBody.transform.Rotate (0,0, excavatorBodyTorqueValue*Time.deltaTime);
				break;

			case 3:
				// The check only stops further motion, so one step can pass the limit by up to the
				// torque times deltaTime.
				if (excavatorArm.transform.localRotation.x < armUpLimit) {

					excavatorArm.transform.Rotate (excavatorArmTorqueValue*Time.deltaTime, 0, 0);
				}
				break;

			case 4:
				if (excavatorArm.transform.localRotation.x > armDownLimit) {

					excavatorArm.transform.Rotate (-excavatorArmTorqueValue*Time.deltaTime, 0, 0);
				}
				break;

			case 5:

				// Only claw1 is tested. Claws 2 to 5 get the same rotation each step, so they stay
				// aligned with claw1 only if they start aligned.
				if (claw1.transform.localRotation.y < clawClosingLimit) {

					claw1.transform.Rotate (0, excavatorClawTorqueValue*Time.deltaTime, 0);
					claw2.transform.Rotate (0, excavatorClawTorqueValue*Time.deltaTime, 0);
					claw3.transform.Rotate (0, excavatorClawTorqueValue*Time.deltaTime, 0);
					claw4.transform.Rotate (0, excavatorClawTorqueValue*Time.deltaTime, 0);
					claw5.transform.Rotate (0, excavatorClawTorqueValue*Time.deltaTime, 0);

				}


				break;

			case 6:

				if (claw1.transform.localRotation.y > clawOpeningLimit) {
					
					claw1.transform.Rotate (0, -excavatorClawTorqueValue*Time.deltaTime, 0);
					claw2.transform.Rotate (0, -excavatorClawTorqueValue*Time.deltaTime, 0);
					claw3.transform.Rotate (0, -excavatorClawTorqueValue*Time.deltaTime, 0);
					claw4.transform.Rotate (0, -excavatorClawTorqueValue*Time.deltaTime, 0);
					claw5.transform.Rotate (0, -excavatorClawTorqueValue*Time.deltaTime, 0);
				}

				break;

			case 7:
				if (excavatorForeArm.transform.localRotation.x < foreArmCloseLimit) {
					
					excavatorForeArm.transform.Rotate (excavatorForeArmTorqueValue*Time.deltaTime, 0, 0);
				}
				break;

			case 8:
				if (excavatorForeArm.transform.localRotation.x > foreArmFarLimit) {
					
					excavatorForeArm.transform.Rotate (-excavatorForeArmTorqueValue*Time.deltaTime, 0, 0);
				}
				break;

			}

		}



		// excavator track offset value 

		if (player.GetComponent<RCC_CarControllerV3> ().speed > 2) {

			if (player.GetComponent<RCC_CarControllerV3> ().direction > 0) {

				isForwardMoving = true;

			} else if (player.GetComponent<RCC_CarControllerV3> ().direction < 0) {

				isForwardMoving = false;

			}

			if (isForwardMoving) {

				// Moves the v offset by 0.001 per step, decreasing it when driving forward. The u
				// offset is set back to 0 each time.
				excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset.y - 0.001f);

			} else {

				excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset.y + 0.001f);

			}

		}
		

	}




	/// <summary>
	/// changeMaterialToOld runs before canvasButtonValue changes, because it picks the part from
	/// the old value. Pressing 5 after 8 restores the forearm first, then highlights the claws.
	/// stopRotating never empties materialsChangedList, so every press after the first takes the
	/// restore branch.
	/// </summary>
	public void startRotating(int value){

		if(materialsChangedList.Count==0){
			materialsChangedList.Add (value);

		}
		
		else{
			changeMaterialToOld ();
			materialsChangedList.Clear ();
			materialsChangedList.Add (value);
		}

		canvasButtonValue = value;
		playerNeedsRotation = true;

		changeMaterialToNew();

	}

	/// <summary>
	/// Restores the part's material, then records the released value. Repeated releases of the same
	/// value raise excavatorButtonEventPublisher only once, until makingListEmpty clears the list.
	/// </summary>
	public void stopRotating(){

		playerNeedsRotation = false;

		changeMaterialToOld();


		if (!CanvasbuttonsPressed.Contains (canvasButtonValue)) {

			CanvasbuttonsPressed.Add (canvasButtonValue);
			if (excavatorButtonEventPublisher != null) {


				excavatorButtonEventPublisher ();
			}

		}

		bucketControllerDelegateCallOnce = true;

	}
		

	/// <summary>
	/// Saves the current material, copies its main texture onto toBeChangeWith and assigns the
	/// highlight. For the claws only clawParent's renderer is highlighted, not the claw objects.
	/// </summary>
	void changeMaterialToNew()
	{

		switch (canvasButtonValue) {
		case 1:

			tempMaterial = excavatorBody.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer>().material.mainTexture;
			excavatorBody.GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 2:
			tempMaterial = excavatorBody.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer>().material.mainTexture;
			excavatorBody.GetComponent<Renderer> ().material = toBeChangeWith;
			break;

		case 3:
			tempMaterial = excavatorArm.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorArm.GetComponent<Renderer>().material.mainTexture;
			excavatorArm.GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 4:
			tempMaterial = excavatorArm.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorArm.GetComponent<Renderer>().material.mainTexture;
			excavatorArm.GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 5:

			tempMaterial=clawParent.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = clawParent.GetComponent<Renderer> ().material.mainTexture;
			clawParent.GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 6:

			tempMaterial=clawParent.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = clawParent.GetComponent<Renderer> ().material.mainTexture;
			clawParent.GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 7:
			tempMaterial = excavatorForeArm.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer>().material.mainTexture;
			excavatorForeArm.GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 8:
			tempMaterial = excavatorForeArm.GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer>().material.mainTexture;
			excavatorForeArm.GetComponent<Renderer> ().material = toBeChangeWith;

			break;


		}


	}
	/// <summary>
	/// Puts tempMaterial back on the part for canvasButtonValue; values outside 1 to 8 change
	/// nothing.
	/// </summary>
	void changeMaterialToOld()
	{

		switch (canvasButtonValue) {
		case 1:

			excavatorBody.GetComponent<Renderer>().material=tempMaterial;


			break;

		case 2:

			excavatorBody.GetComponent<Renderer>().material=tempMaterial;


			break;

		case 3:

			excavatorArm.GetComponent<Renderer>().material=tempMaterial;


			break;

		case 4:


			excavatorArm.GetComponent<Renderer>().material=tempMaterial;


			break;

		case 5:

			clawParent.GetComponent<Renderer>().material=tempMaterial;


			break;

		case 6:

			clawParent.GetComponent<Renderer>().material=tempMaterial;

			break;

		case 7:

			excavatorForeArm.GetComponent<Renderer>().material=tempMaterial;


			break;

		case 8:

			excavatorForeArm.GetComponent<Renderer>().material=tempMaterial;

			break;


		}

	}




	public void collisionTookPlace(int val){
		collisionValue = val;
	}

	/// <summary>
	/// Called through tutorialController.emptyListEventPublisher, so every button value can raise
	/// the press event again.
	/// </summary>
	public void makingListEmpty(){


		CanvasbuttonsPressed.Clear ();

	}

	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy(){
		delegateUnsubscriber();
	}

	/// <summary>
	/// Also runs from unsubscribeTutorialEventPublisher and detaches itself. A repeated removal is
	/// a no-op, so OnDestroy can call it again safely.
	/// </summary>
	public void delegateUnsubscriber(){

		tutorialController.emptyListEventPublisher -= makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;

	}

	public void mainMenu()
	{	
		// Loads the scene at build index 0.
		Application.LoadLevel (0);

	}


}
