using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is script handles all the concrete mixer machnisim in the game.
/// It requires a RigidBody Component to Run.
/// </summary>
/// 
[RequireComponent (typeof(Rigidbody))]



public class mixerControllerScript : MonoBehaviour {
	//This Float Variable is to calculate the time periodically.
	float startTime;
	//This Variable is to calcualte how much the user has done.
	Vector2 startPos;
	[Header("----- UI Slider For Mixer RPM -----")]
	public Slider mixerRPMSlider;                        // The Ui slider component, which will indicate mixers current RPM.
	public bool startCheckingRPMValue;                    // This bool is to check Wheter now the notifaction should be shown to the user ot Not.
	[Header(" ----- Angular Velocity Direction ------ ")]
	public bool x;                                        // This Bool is to check the direction of the mixer. If it rotates in X-axis or Z-axis.

	//The Wheel Object of the Truck to rotate.
	public GameObject steeringWheel;

	Rigidbody rigidBody;
	[Header(" --- Progress Image --- ")]                                       // This is the progress shown in the Progress Image.
	public GameObject progressImageParent;
	public Image mixerProgressImage;
    GameControllerScript gameManager;
    float timer;

    [Header(" --- level specific stuff --- ")]
	public bool activateNextObjective;
	public GameObject nextObjective;
    public GameObject previousObjective;
    public GameObject fadeInImage;
    public GameObject rccControls;
	public GameObject topMenu;
	//Minimum horizontal movement for a swipe to be registered
	[Header("--------- Touch Properties ---------")]
	public float comfortZoneHorizontalSwipe = 100;
	//Minimum lentgh/distance of the swipe motion.
	public float minSwipeDistance = 5;
	//Maximum swipe time / velocity
	public float maxSwipeTime = 5;


	[Header("------- Rigidbody Properties -------")]
    // Here values are specifeid which are used to rotate the mixer on X and Z axis.
    public float wheelTorqueMultiplier = 20;
    public float mixerTorqueMultiplier = 10;
    public bool z = true;
    public float minRPM = 1;
    public float maxRPM = 8;

    public float fromWhenToStartCheckingRPMValue = 4f;

	bool runOnce = true;
	/// <summary>
	/// Subscribes to static tutorial events; OnDestroy runs delegateUnsubscriber, so the static
	/// events keep no reference to this object once it goes away.
	/// </summary>
	void Awake()
	{
		tutorialController.emptyListEventPublisher += mixerIsDeactivatedInTutorialScene;
		tutorialController.unsubscribeTutorialEventPublisher += delegateUnsubscriber;
	}

	// Use this for initialization
	void Start () {
		//For Mixer Character the steering Wheel is a plastic piece with animations applied on it.
		steeringWheel.SetActive (true);
        rigidBody = GetComponent <Rigidbody> ();
        startCheckingRPMValue = false;
        gameManager = FindObjectOfType<GameControllerScript> ();
     }
    //Used FixedUpdate() as it is called in fixed update interval.
    void FixedUpdate()
        {
            // The x flag takes priority; z is read only when x is false.
            if (x) 
			{
				// Check The rigidBody current RPM on X axis.
				mixerRPMSlider.value = Mathf.Abs (rigidBody.angularVelocity.x);
				// If the current RPM is greater than this value, then start Checking
				if (Mathf.Abs(rigidBody.angularVelocity.x) > fromWhenToStartCheckingRPMValue) 
				{
					// Checking begins only once speed passes fromWhenToStartCheckingRPMValue, 4 by
					// default, which sits inside the default 1 to 8 band.
					startCheckingRPMValue = true;
					progressImageParent.SetActive (true);
				}
			} 
			// If the direction is on Z axis.
			else if (z) 
			{
				mixerRPMSlider.value = Mathf.Abs (rigidBody.angularVelocity.z);
				if (Mathf.Abs (rigidBody.angularVelocity.z) > fromWhenToStartCheckingRPMValue) 
				{
					startCheckingRPMValue = true;
					progressImageParent.SetActive (true);
				}
			}
			if (startCheckingRPMValue) 
			{
				if (x) {
					// Leaving the band clears progress, but the timer still gains this frame's
					// time right after.
					if (Mathf.Abs (rigidBody.angularVelocity.x) > maxRPM || Mathf.Abs(rigidBody.angularVelocity.x) < minRPM)  
					{
						mixerProgressImage.fillAmount = 0;
						progressImageParent.SetActive (false);
						startCheckingRPMValue = false;
						timer = 0;
					}
					timer = timer + Time.deltaTime;
					// Fill reaches 1 after 20 seconds in band; the X case finishes above 0.2,
					// about 4 seconds, and the Z case above 0.8, about 16.
					mixerProgressImage.fillAmount = timer/20;
					if (mixerProgressImage.fillAmount > 0.2f && runOnce) {
						// runOnce keeps the finish steps from running more than once even while
						// the mixer keeps spinning.
						runOnce = false;
						if (fadeInImage != null) {
							fadeInImage.SetActive (true);
						}
						gameManager.changingPlayer ();
						mixerRPMSlider.gameObject.SetActive (false);
						progressImageParent.SetActive (false);
						mixerProgressImage.fillAmount = 0;
						steeringWheel.SetActive (false);
						topMenu.SetActive (true);
						gameManager.infoPanelActivationObjectiveComplete();
                        // Prompt the next Objective if Activate Next Objective is true.
						if (activateNextObjective) {
							nextObjective.SetActive (true);
							previousObjective.GetComponent<bl_MiniMapItem>().HideItem();
							previousObjective.SetActive(false);
						}
						rccControls.SetActive (true);
						// Deactivating the parent also stops this FixedUpdate, so nothing here
						// runs after completion.
						transform.parent.gameObject.SetActive (false);
					}
				} else if (z) {
					if (Mathf.Abs (rigidBody.angularVelocity.z) > maxRPM || Mathf.Abs(rigidBody.angularVelocity.z) < minRPM) 
					{
						mixerProgressImage.fillAmount = 0;
						progressImageParent.SetActive (false);
						startCheckingRPMValue = false;
						timer = 0;
					}
					timer = timer + Time.deltaTime;
					mixerProgressImage.fillAmount = timer/20;
					if (mixerProgressImage.fillAmount > 0.8f && runOnce) {
						runOnce = false;
						if (fadeInImage != null) {
							fadeInImage.SetActive (true);
						}
						gameManager.changingPlayer ();
						mixerRPMSlider.gameObject.SetActive (false);
						progressImageParent.SetActive (false);
						steeringWheel.SetActive (false);
						topMenu.SetActive (true);
						gameManager.updateInfoPanel ();
						if (activateNextObjective) {
							nextObjective.SetActive (true);
							previousObjective.GetComponent<bl_MiniMapItem>().HideItem();
							previousObjective.SetActive(false);
						}
						rccControls.SetActive (true);
						transform.parent.gameObject.SetActive (false);
                    }
                }
            }
            // Only the first touch is read; a swipe is a release within maxSwipeTime seconds,
            // longer than minSwipeDistance and moving less than comfortZoneHorizontalSwipe
            // vertically.
            if (Input.touchCount > 0)
            {
                //Touch began, save position
                Touch touch = Input.GetTouch(0);

			switch (touch.phase) {
			case TouchPhase.Began:
				startPos = touch.position;
				startTime = Time.time;
				break;
			case TouchPhase.Ended:
				float swipeTime = Time.time - startTime;
				float swipeDistance = (touch.position - startPos).magnitude;
				if (Mathf.Abs (touch.position.y - startPos.y) < comfortZoneHorizontalSwipe && swipeTime < maxSwipeTime && swipeDistance > minSwipeDistance) {
					//It's a swipe
					//Determines if swipe is to the right or left (Vertical)
					if (Mathf.Sign (touch.position.x - startPos.x) > 0) {
						GetComponent<Rigidbody> ().AddRelativeTorque (Vector3.up * mixerTorqueMultiplier);
						steeringWheel.GetComponent<Rigidbody> ().AddRelativeTorque (Vector3.back * wheelTorqueMultiplier);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Called when the tutorial clears its list; toggling kinematic on and back off halts both
	/// bodies, then the slider is zeroed.
	/// </summary>
	void mixerIsDeactivatedInTutorialScene(){
		startCheckingRPMValue = false;
		GetComponent<Rigidbody> ().isKinematic = true;
		steeringWheel.GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<Rigidbody> ().AddTorque (0, 0, 0);
		steeringWheel.GetComponent<Rigidbody> ().AddRelativeTorque (0, 0, 0);
		mixerRPMSlider.value = 0;
		GetComponent<Rigidbody> ().isKinematic = false;
		steeringWheel.GetComponent<Rigidbody> ().isKinematic = false;
	}
	// The static events outlive this scene, so the handlers go with this object.
	void OnDestroy()
	{
		delegateUnsubscriber();
	}

	public void delegateUnsubscriber()
	{
		tutorialController.emptyListEventPublisher -= mixerIsDeactivatedInTutorialScene;
		tutorialController.unsubscribeTutorialEventPublisher -= delegateUnsubscriber;
	}
	public void mainMenu(){
		Application.LoadLevel (0);
	}
}
