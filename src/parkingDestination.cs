/*
 * Completes an objective once an object with the desired tag has stayed inside this trigger for
 * longer than specifiedTime. Entering shows the parking bar, zeroes the timer and arms a one-shot
 * flag; staying adds frame time; leaving clears both and disarms the flag, so only an unbroken
 * stay counts. When the time passes, the completion step toggles the configured objects, updates
 * the game controller, may show an ad or a cutscene, and destroys the parent object. Awake hooks
 * static events from the game controller and ad manager, and deactivateDelagates releases them.
 */
using UnityEngine;

/// <summary>
/// Script to activate the next objective, after user has reached the Target.
/// This is a tripper for the next objective, to make the next objective active after it has detected a trigger.
/// For example, for parking the vehicle to a parking space.
/// </summary>
/// 
public class parkingDestination : MonoBehaviour {

    [Header("Next Objective To Activate")]
    public GameObject nextObjective;

    [Header(" --- Time To Wait --- ")]
	public float specifiedTime;
    [Header(" ---- Cutscene Objects -- ")]
    public bool isCutsceneRequired;
    public CinemaDirector.Cutscene truckLoadingCutscene;

    [Header(" --- Will New Player Be Activated --- ")]
    public bool activateNewPlayer = true;

    [Header(" --- Will Info Panel Be Activated ---- ")]
    public bool updateInfoPanel = true;
    public int infoPanelImageNumber;

	[Header(" --- Should Info Panel be Poped Up --- ")]
	public bool isInfoPanelToPopedup;                      // This bool is to check wheter new Info Panel should be poped up or not at the end of Each Level.
	[Header(" --- Tag To Be Detected --- ")]
	public string desiredTag;
    [Header(" - Filling Bar Images -")]
    public UnityEngine.UI.Image parkingBase;
    public UnityEngine.UI.Image parkingToFill;
    [Header("Game Controller Script")]
    public GameControllerScript gameManagerScript;
    [Header(" --- Fade In Image At Objective Completion --- ")]
    public bool useFadeInImage;
    public GameObject fadeInImage;
    [Header(" --- extra objects to activate --- ")]
    public bool isExtraObjectsToActivate;
    public GameObject[] extraObjectsToActivate;
    [Header(" --- extra objects to deactivate -- ")]
    public bool isExtraObjectsToDeactivate;
    public GameObject[] extraObjectsToDeactivate;
    [Header(" --- Is Ads To Be Used ---- ")]
    public bool isAdsToBeUsed;
    private bool callOnce = true;
	private float timer;
    void Awake()
    {
        // These are static events, so the handlers stay attached beyond this object's life until
        // deactivateDelagates removes them.
        GameControllerScript.deactivateAllDelegatesEventPublisher += deactivateDelagates;
        GameControllerScript.engineHasStartedPublisher += activateMinimapObjective;
        AdsManager.disablingIntAdsEventPublisher += deactivateIsAdsToBeUsed;
    }
    void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == desiredTag) {
			timer = 0;
			callOnce = true;
            parkingBase.gameObject.SetActive(true);
        }
	}

	void OnTriggerStay(Collider other){
		if (other.gameObject.CompareTag(desiredTag)) {
			// Inside a physics callback Time.deltaTime gives the fixed step, so with a 0.02 step
			// and specifiedTime of 3 the completion runs after roughly 150 physics steps of
			// continuous stay.
			timer = timer + Time.deltaTime;
			if (timer > specifiedTime && callOnce) {
				// Clearing the flag limits the completion step to a single run per entry, even
				// while the vehicle keeps standing in the trigger.
				callOnce = false;
                if (isAdsToBeUsed) {
                    Game_Analytics_Script.Instance.IntAdsCalled("Parking destination");
                    AdsManager.Instance.ShowInterstitialAd();
                }
                if (useFadeInImage)
                    fadeInImage.SetActive(true);

                if (isExtraObjectsToActivate)
                {
                    for (int i = 0, j = extraObjectsToActivate.Length; i < j; i++)
                    {
                        extraObjectsToActivate[i].SetActive(true);
                    }
                }
                if (isExtraObjectsToDeactivate)
                {
                    for (int i = 0, j = extraObjectsToDeactivate.Length; i < j; i++)
                    {
                        extraObjectsToDeactivate[i].SetActive(false);
                    }
                }
                if (updateInfoPanel)
				{
					// infoPanelImageNumber indexes the controller's incomplete-image array and
					// must lie within it.
					gameManagerScript.infoPanelObjects.gameIncompleteImages [infoPanelImageNumber].SetActive (false);
                }
                if (isInfoPanelToPopedup)
                {
					gameManagerScript.infoPanelActivationObjectiveComplete();
				} 
				if (nextObjective != null) {
					nextObjective.SetActive (true);
				}
				if (activateNewPlayer) {
					gameManagerScript.changingPlayer ();
				}
                if (isCutsceneRequired)
                {
                    truckLoadingCutscene.Play();
                }
				if (GetComponent <bl_Hud>() != null) {
					GetComponent <bl_Hud> ().Hide ();
				}

				// Destroy takes effect at the end of the frame, so the next line still runs and
				// hides the bar.
				Destroy (gameObject.transform.parent.gameObject);
                parkingBase.gameObject.SetActive(false);
            }
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == desiredTag) {
			timer = 0;
			// Exiting also disarms the flag, so completion needs a fresh entry to rearm it.
			callOnce = false;
            parkingBase.gameObject.SetActive(false);
        }
	}
    void activateMinimapObjective()
    {
    }
    public void deactivateIsAdsToBeUsed()
    {
        // Raised through the ad manager's event, this turns ads off for any later completion of
        // this trigger.
        isAdsToBeUsed = false;
    }

    public void deactivateDelagates()
    {
        GameControllerScript.deactivateAllDelegatesEventPublisher -= deactivateDelagates;
        GameControllerScript.engineHasStartedPublisher -= activateMinimapObjective;
        AdsManager.disablingIntAdsEventPublisher -= deactivateIsAdsToBeUsed;
    }
}
