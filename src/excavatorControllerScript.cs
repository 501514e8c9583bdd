/*
 * Drives a four-part excavator rig (body, arm, forearm and bucket) with physics torque while a UI
 * button is held, highlights the part being moved with an outline material, and scrolls the track
 * texture while the carrying vehicle drives. A press calls startRotating with a value from 1 to 8,
 * which records the part, swaps its material and sets the held flag. FixedUpdate then applies
 * torque to that part's Rigidbody on each physics step, but only while the vehicle is slow.
 * stopRotating clears the flag, restores the material and raises a static event the first time
 * each value is released. Two repeating timers put the parts to rest when idle and make them
 * kinematic while the vehicle is driven, and tutorial events empty the reported-button list and
 * remove this object's handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class excavatorControllerScript : MonoBehaviour {

	[Header (" ----- Controller Objects ------ ")]
	public GameObject excavatorBody;
	public GameObject excavatorArm;
	public GameObject excavatorForeArm;
	public GameObject excavatorBucket;

	[Header(" ----- Torque Values ---------- ")]
	public float excavatorBodyTorqueValue;
	public float excavatorArmTorqueValue;
	public float excavatorForeArmTorqueValue;
	public float excavatorBucketTorqueValue;

	[Header (" - Excavator Track as Wheels -- ")]
	public GameObject excavatorTrack;

	/// <summary>
	/// Keeps the last nonzero drive direction, so when the direction reads zero the track keeps
	/// scrolling the way it last did.
	/// </summary>
	private bool isForwardMoving;

	/// <summary>
	/// Shared highlight material. It takes the selected part's main texture before it is assigned,
	/// so the part keeps its look under the outline width set in Awake.
	/// </summary>
	[Header("- Material To Be Changed With - ")]
	public Material toBeChangeWith;


	//for all delegates
	public delegate void excavatorButtonEventHandler ();
	/// <summary>
	/// Raised from stopRotating the first time each button value is released since the list was
	/// last emptied.
	/// </summary>
	public static event excavatorButtonEventHandler excavatorButtonEventPublisher;

	public delegate void excavatorBucketControllerEventHandler ();
	/// <summary>
	/// Raised at most once per button hold, when the bucket passes 20 degrees raised while control
	/// 5 is held.
	/// </summary>
	public static event excavatorBucketControllerEventHandler excavatorBucketControllerEventPublisher;

	/// <summary>
	/// The part's material from before the highlight; changeMaterialToOld puts it back, so only one
	/// part can hold the highlight at a time.
	/// </summary>
	Material tempMaterial;

	Rigidbody excavatorBodyRigidBody;
	Rigidbody excavatorArmRigidBody;
	Rigidbody excavatorForeArmRigidBody;
	Rigidbody excavatorBucketRigidBody;

	/// <summary>
	/// Active control: 1/2 body, 3/4 arm, 5/6 bucket, 7/8 forearm. It keeps its last value after
	/// release, and changeMaterialToOld relies on that.
	/// </summary>
	int canvasButtonValue;

	/// <summary>
	/// Button values already reported through excavatorButtonEventPublisher; makingListEmpty clears
	/// it.
	/// </summary>
	List<int> CanvasbuttonsPressed = new List<int>();
	/// <summary>
	/// Holds at most one value; when it is not empty, startRotating must undo the previous
	/// highlight before making a new one.
	/// </summary>
	List<int> materialsChangedList = new List<int>();


	/// <summary>
	/// True only between startRotating and stopRotating; it gates the torque in FixedUpdate and the
	/// idle reset in checkingPlayerStatus.
	/// </summary>
	bool playerNeedsRotation;
	public GameObject player;

	/// <summary>
	/// Set by collisionTookPlace: 1 while the limiter touches its stop, 2 after contact ends, and 0
	/// until the first report.
	/// </summary>
	int collisionValue;
	/// <summary>
	/// Lets the bucket event fire only once per hold; stopRotating sets it back to true.
	/// </summary>
	bool bucketControllerDelegateCallOnce = true;

	private void Awake()
	{
		// Subscribing in Awake, before any Start runs, lets a tutorial event raised from another
		// object's Start already reach this one.
		tutorialController.emptyListEventPublisher += makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
		// Sets the outline width on the shared material asset, so every renderer using that
		// material sees the same value.
		toBeChangeWith.SetFloat ("_Outline", 0.002f);
	}
	// Use this for initialization
	void Start () {
		playerNeedsRotation = false;
		excavatorBodyRigidBody = excavatorBody.GetComponent<Rigidbody> ();
		excavatorArmRigidBody = excavatorArm.GetComponent<Rigidbody> ();
		excavatorForeArmRigidBody = excavatorForeArm.GetComponent<Rigidbody> ();
		excavatorBucketRigidBody = excavatorBucket.GetComponent<Rigidbody> ();

		// Both timers start after five seconds and repeat every second. They are looked up by
		// method name, so renaming either method silently stops its timer.
		InvokeRepeating ("checkingPlayerStatus", 5, 1);
		InvokeRepeating ("vehicleSpeed",5,1);
	}

	private void FixedUpdate()
	{
		

		// Torque is applied only while a button is held and the vehicle's speed is below 5;
		// otherwise the parts keep the kinematic and constraint state the timers gave them.
		if (playerNeedsRotation && player.GetComponent<RCC_CarControllerV3>().speed < 5) {

			// vehicleSpeed may have made the bodies kinematic, and AddRelativeTorque has no effect
			// on a kinematic body, so this is undone on every step before any torque is added.
			excavatorBodyRigidBody.isKinematic = false;
			excavatorArmRigidBody.isKinematic = false;
			excavatorForeArmRigidBody.isKinematic = false;
			excavatorBucketRigidBody.isKinematic = false;

			excavatorBodyRigidBody.WakeUp ();
			excavatorArmRigidBody.WakeUp ();
			excavatorForeArmRigidBody.WakeUp ();
			excavatorBucketRigidBody.WakeUp ();

			// Each case frees only the moving part and freezes rotation on the others (X on the
			// arm parts, Y on the body), so torque on one joint does not swing the rest of the
			// chain.
			switch (canvasButtonValue) {

			case 1:{//Revolve excavator left

					excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBodyRigidBody.constraints = RigidbodyConstraints.None;
					excavatorBodyRigidBody.AddRelativeTorque (0, -excavatorBodyTorqueValue*20, 0);

					break;
				}
			case 2:{//Revolve excavator Right

					excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.None;
					excavatorBodyRigidBody.AddRelativeTorque (0,  excavatorBodyTorqueValue*20, 0);

					break;
				}
			case 3:{//Move arm Up

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;

					// While the limiter touches its stop (value 1), the forearm is left free so
					// the arm's motion can push it off; otherwise its X rotation stays frozen.
					if (collisionValue == 1) { 
						excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
					} else {
						excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					}

					excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;

					excavatorArmRigidBody.constraints = RigidbodyConstraints.None;
					excavatorArmRigidBody.AddRelativeTorque (-excavatorArmTorqueValue, 0, 0);
					break;
				}
			case 4:{//Move arm Down

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;


					if (collisionValue == 1) { 
						excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
					} else {
						excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					}

					excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;

					excavatorArmRigidBody.constraints = RigidbodyConstraints.None;
					excavatorArmRigidBody.AddRelativeTorque (+excavatorArmTorqueValue, 0, 0);
					break;
				}
			case 5:{//Move bucket Up

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
					excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBucketRigidBody.constraints = RigidbodyConstraints.None;


					excavatorBucketRigidBody.AddRelativeTorque (-excavatorBucketTorqueValue, 0, 0);

					// localEulerAngles.x lies between 0 and 360, so a raised bucket reads above
					// 180, and subtracting 360 gives a signed angle. For example, 330 becomes -30,
					// which is below -20, so the event fires; 345 becomes -15, so it does not.
					if (excavatorBucket.transform.localEulerAngles.x > 180 && bucketControllerDelegateCallOnce) {//bucket up

						if (excavatorBucket.transform.localEulerAngles.x - 360 < -20) { //-20

							if (excavatorBucketControllerEventPublisher != null) {

								excavatorBucketControllerEventPublisher ();
							}
							// Cleared so the event is not raised again on every later physics step
							// of the same hold.
							bucketControllerDelegateCallOnce = false;
						}
					}
					break;
				}
			case 6:{//Move bucket Down

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
					excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBucketRigidBody.constraints = RigidbodyConstraints.None;
					excavatorBucketRigidBody.AddRelativeTorque (excavatorBucketTorqueValue, 0, 0);
					break;
				}
			case 7:{//Move fore arm Up

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
					excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;

					excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
					excavatorForeArmRigidBody.AddRelativeTorque (excavatorForeArmTorqueValue, 0, 0);
					break;
				}
			case 8:{//Move fore arm Down

					excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
					excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
					excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;

					excavatorForeArmRigidBody.constraints = RigidbodyConstraints.None;
					excavatorForeArmRigidBody.AddRelativeTorque (-excavatorForeArmTorqueValue, 0, 0);
					break;
				}


			}

		}

		// Track scrolling runs whatever the button state, whenever the vehicle's speed is above 2.
		if (player.GetComponent<RCC_CarControllerV3> ().speed > 2.0f) {

			if (player.GetComponent<RCC_CarControllerV3> ().direction > 0) {

				isForwardMoving = true;
			} else if (player.GetComponent<RCC_CarControllerV3> ().direction < 0) {

				isForwardMoving = false;
			}

			if (isForwardMoving) {

				// Each physics step shifts the vertical texture offset by 0.01, down when moving
				// forward and up in reverse; reading material here works on the renderer's own
				// instance.
				excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset.y - 0.01f);
			} else {
				
				excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (0, excavatorTrack.GetComponent<Renderer> ().material.mainTextureOffset.y + 0.01f);
			}
		}
	}

	/// <summary>
	/// Runs once a second. Any gas or brake input makes all four bodies kinematic, so the rig rides
	/// with the vehicle instead of being simulated; FixedUpdate undoes this when a control is held
	/// at low speed.
	/// </summary>
	void vehicleSpeed(){

		if (player.GetComponent<RCC_CarControllerV3> ().gasInput > 0 || player.GetComponent<RCC_CarControllerV3> ().brakeInput > 0) {

			excavatorBodyRigidBody.isKinematic = true;
			excavatorArmRigidBody.isKinematic = true;
			excavatorForeArmRigidBody.isKinematic = true;
			excavatorBucketRigidBody.isKinematic = true;
		}

	}

	/// <summary>
	/// Runs once a second. When no control is held, it puts the bodies to sleep and applies the
	/// rest constraints again: X frozen on the arm parts and Y on the body.
	/// </summary>
	void checkingPlayerStatus(){

		if (!playerNeedsRotation) {

			excavatorArmRigidBody.Sleep ();
			excavatorForeArmRigidBody.Sleep ();
			excavatorBucketRigidBody.Sleep ();
			excavatorBodyRigidBody.Sleep ();


			excavatorArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
			excavatorForeArmRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
			excavatorBucketRigidBody.constraints = RigidbodyConstraints.FreezeRotationX;
			excavatorBodyRigidBody.constraints = RigidbodyConstraints.FreezeRotationY;
		}
	}


	/// <summary>
	/// Called on press with a value from 1 to 8. changeMaterialToOld runs while canvasButtonValue
	/// still holds the previous value, so the old part gets its material back before the value is
	/// overwritten. For example, after control 3, pressing 7 first puts the stored material back on
	/// the arm's child, then highlights the forearm.
	/// </summary>
	public void startRotating(int value){

		if (materialsChangedList.Count == 0) {
		
			materialsChangedList.Add(value);
		} else {
		
			changeMaterialToOld ();
			materialsChangedList.Clear ();
			materialsChangedList.Add(value);
		}

		canvasButtonValue = value;
		playerNeedsRotation = true;
		changeMaterialToNew ();
	}

	/// <summary>
	/// Called on release. The material is restored while canvasButtonValue still names the released
	/// part. The event fires only for a value not yet in CanvasbuttonsPressed, so each control is
	/// reported once until makingListEmpty clears the list.
	/// </summary>
	public void stopRotating(){

		playerNeedsRotation = false;
		changeMaterialToOld ();

		if (CanvasbuttonsPressed.Contains (canvasButtonValue)) {

		} else {

			CanvasbuttonsPressed.Add (canvasButtonValue);

			if (excavatorButtonEventPublisher != null) {

				excavatorButtonEventPublisher ();
			}
		}

		bucketControllerDelegateCallOnce = true;
	}

	/// <summary>
	/// Stores the part's current material in tempMaterial, copies its texture onto the shared
	/// highlight material, then assigns that material. Values 1–2 use the body, 3–4 the arm's first
	/// child, 5–6 the bucket and 7–8 the forearm; any other value changes nothing.
	/// </summary>
	void changeMaterialToNew(){

		switch (canvasButtonValue) {

		case 1 :
			{
				tempMaterial = excavatorBody.GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer> ().material.mainTexture;
				excavatorBody.GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 2 :
			{

				tempMaterial = excavatorBody.GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorBody.GetComponent<Renderer> ().material.mainTexture;
				excavatorBody.GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 3 :
			{
				tempMaterial = excavatorArm.transform.GetChild (0).GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorArm.transform.GetChild (0).GetComponent<Renderer> ().material.mainTexture;
				excavatorArm.transform.GetChild (0).GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 4 :
			{
				tempMaterial = excavatorArm.transform.GetChild (0).GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorArm.transform.GetChild (0).GetComponent<Renderer> ().material.mainTexture;
				excavatorArm.transform.GetChild (0).GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 5 :
			{
				tempMaterial = excavatorBucket.GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorBucket.GetComponent<Renderer> ().material.mainTexture;
				excavatorBucket.GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 6 :
			{
				tempMaterial = excavatorBucket.GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorBucket.GetComponent<Renderer> ().material.mainTexture;
				excavatorBucket.GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 7 :
			{
				tempMaterial = excavatorForeArm.GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer> ().material.mainTexture;
				excavatorForeArm.GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		case 8 :
			{
				tempMaterial = excavatorForeArm.GetComponent<Renderer> ().material;
				toBeChangeWith.mainTexture = excavatorForeArm.GetComponent<Renderer> ().material.mainTexture;
				excavatorForeArm.GetComponent<Renderer> ().material = toBeChangeWith;

				break;
			}

		}

	}

	/// <summary>
	/// Uses the same value-to-renderer mapping as changeMaterialToNew. It must run before
	/// canvasButtonValue changes, or the stored material lands on the wrong part.
	/// </summary>
	void changeMaterialToOld(){

		switch (canvasButtonValue) {

		case 1 :
			{
				excavatorBody.GetComponent<Renderer> ().material = tempMaterial;

				break;
			}

		case 2 :
			{

				excavatorBody.GetComponent<Renderer> ().material = tempMaterial;
				break;

			}

		case 3 :
			{
				excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = tempMaterial;

				break;
			}

		case 4 :
			{

				excavatorArm.transform.GetChild(0).GetComponent<Renderer>().material = tempMaterial;
                break;
			}

		case 5 :
			{
				excavatorBucket.GetComponent<Renderer> ().material = tempMaterial;
				break;
			}

		case 6 :
			{
				excavatorBucket.GetComponent<Renderer> ().material = tempMaterial;
				break;
			}

		case 7 :
			{
				excavatorForeArm.GetComponent<Renderer> ().material = tempMaterial;
				break;
			}

		case 8 :
			{
				excavatorForeArm.GetComponent<Renderer> ().material = tempMaterial;
				break;
			}

		}
	}

	/// <summary>
	/// Receives 1 or 2 from excavatorLimitingRotation through SendMessage, so the method name and
	/// its int parameter must stay as they are.
	/// </summary>
	public void collisionTookPlace(int val){

		collisionValue = val;
	}


	/// <summary>
	/// Handler for the tutorial's empty-list event; afterwards each button reports through
	/// excavatorButtonEventPublisher again on its next release.
	/// </summary>
	public void makingListEmpty(){

		CanvasbuttonsPressed.Clear();
	}

	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy(){
		delegateUnsubscriber();
	}

	/// <summary>
	/// Also subscribed to the tutorial's unsubscribe event. Removing itself while that event is
	/// raised is allowed, because a delegate's invocation list is fixed when the call starts.
	/// </summary>
	public void delegateUnsubscriber(){

		tutorialController.emptyListEventPublisher -= makingListEmpty;
		tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
	}


	/// <summary>
	/// Loads the scene at build index 0.
	/// </summary>
	public void mainMenu(){

		Application.LoadLevel (0);
	}
}
