/*
 * Drives an excavator's body, arm, forearm and bucket from UI buttons without physics. It
 * highlights the selected part and scrolls the track texture while the vehicle drives.
 * startRotating selects a button value from 1 to 8 and swaps the part's material for a shared
 * highlight material. FixedUpdate then turns that part each physics step, within limits, until
 * stopRotating restores the material. stopRotating also records each distinct button released and
 * raises a static event on the first release of each value, until tutorialController's event
 * clears the record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class excavatorControllerWithoutPhysics : MonoBehaviour {
	[Header(" ----- Controller Objects ------ ")]
	public GameObject excavatorBody;
	public GameObject excavatorArm;
	public GameObject excavatorForeArm;
	public GameObject excavatorBucket;

	[Header(" - Excavator Track as Wheels -- ")]
	public GameObject excavatorTrack;
	/// <summary>
	/// Last known drive direction. It is kept when the car controller reports direction 0, so the
	/// track keeps scrolling the same way.
	/// </summary>
	private bool isForwardMoving;

	[Header("- Material To Be Changed With - ")]
	public Material toBeChangeWith;

	/// <summary>
	/// A single slot for the selected part's material from before highlighting, so a part must be
	/// restored before another one is highlighted.
	/// </summary>
	private Material tempMaterial;

	[Header(" ----- Torque Values ---------- ")]
	public float excavatorBodyTorqueValue = 20;
	public float excavatorArmTorqueValue = 10;
	public float excavatorForeArmTorqueValue = 15;
	public float excavatorBucketTorqueValue = 20;



	// THIS CODE IS RESPONSIBLE FOR COUNTING, WHETHER THE SUFFICIENT BUTTONS HAVE BEEN PRESSED OR NOT ...

	public delegate void excavatorButtonEventHandler();
	/// <summary>
	/// Raised from stopRotating the first time each button value is released since
	/// CanvasbuttonsPressed was last cleared.
	/// </summary>
	public static event excavatorButtonEventHandler excavatorButtonEventPublisher;

	public delegate void excavatorBucketControllerEventHandler();
	/// <summary>
	/// Raised from FixedUpdate at most once per press, when a bucket-down press takes the bucket's
	/// local x angle below -20 degrees.
	/// </summary>
	public static event excavatorBucketControllerEventHandler excavatorBucketControllerEventPublisher;

	/// <summary>
	/// Distinct button values released so far; the Contains check keeps duplicates out, and
	/// makingListEmpty clears the list.
	/// </summary>
	private List<int> CanvasbuttonsPressed=new List<int>();

	/// <summary>
	/// Holds at most one value. Only its emptiness is tested, to tell the first press from later
	/// ones.
	/// </summary>
	private List<int> materialsChangedList=new List<int>();

	[Header(" ---- Limiting Contraints ----- ")]
	public float armUpLimit = 0.125f;
	public float armDownLimit = -0.235f;
	public float foreArmCloseLimit = 0.27f;
	public float foreArmFarLimit = -0.716f;

	public float bucketUpLimit = 0.822f;
	public float bucketDownLimit = -0.269f;



	private void Awake()
	{
		// Both handlers are removed again by delegateUnsubscriber.
		tutorialController.emptyListEventPublisher += makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
	}

	//---------------------------------------------------------------------------


	private int canvasButtonValue;
	/// <summary>
	/// True between startRotating and stopRotating; while it is set, FixedUpdate moves the part
	/// chosen by canvasButtonValue.
	/// </summary>
	private bool playerNeedsRotation;

	public GameObject player;
	private int collisionValue;

	/// <summary>
	/// Re-armed by stopRotating and cleared when the bucket event fires, so holding the button past
	/// the angle raises the event only once.
	/// </summary>
	private bool bucketControllerDelegateCallOnce=true;


	// Use this for initialization
	void Start () {

		toBeChangeWith.SetFloat("_Outline",0.002f);

		playerNeedsRotation = false;

	}
	
	void FixedUpdate () {


		// Reapplied every physics step, so any other change to _Outline on this shared material is
		// overwritten within one step.
		toBeChangeWith.SetFloat("_Outline",0.002f);

		if (playerNeedsRotation) {

			// Each pair 1/2, 3/4, 5/6 and 7/8 drives one part in opposite directions; any other
			// value moves nothing.
			switch (canvasButtonValue) {

			case 1:
				// The body turns about local y with no limit.
				excavatorBody.transform.Rotate (0, -excavatorBodyTorqueValue*Time.deltaTime, 0);
				break;

			case 2:
				excavatorBody.transform.Rotate (0, excavatorBodyTorqueValue*Time.deltaTime, 0);
				break;

			case 3:
				// The limit only blocks further motion. One step can overshoot by
				// excavatorArmTorqueValue*deltaTime degrees, e.g. 10 * 0.02 = 0.2 degrees at the
				// default fixed step.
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
				if (excavatorBucket.transform.localRotation.x <= bucketUpLimit) {
					excavatorBucket.transform.Rotate (excavatorBucketTorqueValue*Time.deltaTime, 0, 0);
				}
				break;

			case 6:

				if (excavatorBucket.transform.localRotation.x >= bucketDownLimit) {

					excavatorBucket.transform.Rotate (-excavatorBucketTorqueValue*Time.deltaTime, 0, 0);
				} 

				// localEulerAngles reports 0 to 360, so a downward tilt of 25 degrees reads 335.
				// Subtracting 360 gives -25, which is below -20 and fires the event.
				if (excavatorBucket.transform.localEulerAngles.x > 180) {

				print ("bucket angle is greater than 180 ");

					if (excavatorBucket.transform.localEulerAngles.x - 360 < -20) {

						print ("checking whether to call the delegate or not ");

						if (bucketControllerDelegateCallOnce) {

							print ("calling delegate ");


							if (excavatorBucketControllerEventPublisher != null) {
								excavatorBucketControllerEventPublisher ();
							}

							bucketControllerDelegateCallOnce = false;

						}

					}
				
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

				// Reading Renderer.material gives this renderer its own material instance, so the
				// scrolling does not change other objects that share the source material.
				excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset.x + 0.01f, 0);

			} else {

				excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset.x - 0.01f, 0);

			}

		}


		


	}




	/// <summary>
	/// The previous part must be restored before canvasButtonValue is overwritten, because
	/// changeMaterialToOld picks the part from the current value. For example, pressing 7 after 3
	/// restores the arm, then highlights the forearm. stopRotating never clears
	/// materialsChangedList, so every press after the very first takes the restore branch.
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
	/// Restores the part, then records the button. Releasing 4 twice raises
	/// excavatorButtonEventPublisher only on the first release, until makingListEmpty runs.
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
	/// Saves the part's material in tempMaterial, then copies its main texture onto toBeChangeWith
	/// so the part keeps its texture, then assigns the highlight. The bucket uses its first child's
	/// renderer.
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

			tempMaterial=excavatorBucket.transform.GetChild(0).GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorBucket.transform.GetChild (0).GetComponent<Renderer> ().material.mainTexture;
			excavatorBucket.transform.GetChild(0).GetComponent<Renderer> ().material = toBeChangeWith;

			break;

		case 6:

			tempMaterial=excavatorBucket.transform.GetChild(0).GetComponent<Renderer>().material;
			toBeChangeWith.mainTexture = excavatorBucket.transform.GetChild (0).GetComponent<Renderer> ().material.mainTexture;
			excavatorBucket.transform.GetChild(0).GetComponent<Renderer> ().material = toBeChangeWith;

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
	/// Puts tempMaterial back on the part selected by canvasButtonValue; for a value outside 1 to 8
	/// nothing changes.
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

			excavatorBucket.transform.GetChild(0).GetComponent<Renderer> ().material = tempMaterial;


			break;

		case 6:

			excavatorBucket.transform.GetChild(0).GetComponent<Renderer> ().material = tempMaterial;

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
	/// Handler for tutorialController.emptyListEventPublisher. After it runs, each button value can
	/// raise excavatorButtonEventPublisher again.
	/// </summary>
	public void makingListEmpty(){


		CanvasbuttonsPressed.Clear ();
	
	}

	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy(){
		delegateUnsubscriber();
	}

	/// <summary>
	/// Also subscribed to unsubscribeTutorialEventPublisher, so that event detaches both handlers,
	/// this one included. Removing a handler that is already removed does nothing, so OnDestroy may
	/// call this again.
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
