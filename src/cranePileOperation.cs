/*
 * Runs once when a collider with the chosen tag enters this trigger. Each Inspector flag turns one
 * step on: showing an interstitial ad, activating objects, marking an info-panel image done,
 * showing the objective-complete panel, deactivating objects, and switching the camera back. The
 * parent object, which includes this one, is destroyed during the same call.
 */
using UnityEngine;

public class cranePileOperation : MonoBehaviour {

    [Header(" -- Collider To Watch For -- ")]
    public string colliderTagName;

    [Header(" --- Info Panel --- ")]
    public bool updateInfoPanel;
    public int infoPanelImageNumber;

    [Header(" --- Should Info Panel be Poped Up --- ")]
    public bool isInfoPanelToPopedup;
    public GameControllerScript gameManagerScript;

    [Header("--- To Deactivate Objects --- ")]
    public bool isToDeactivate;
    public GameObject[] toDeactivateObjects;

    [Header(" --- To Activate Objects ---- ")]
    public bool isToActivate;
    public GameObject[] toActivateObjects;
    public float afterWhenToActivate;

    [Header(" --- Camera Back To RCC --- ")]
    public bool isRccCameraToActivate;
    public RCC_Camera rccCameraManager;

    [Header(" --- Is Ads To Be Used --- ")]
    public bool isAdsToBeUsed;


    void Start()
    {
        // Replaces any Inspector assignment with the first GameControllerScript found in the
        // scene.
        gameManagerScript = FindObjectOfType<GameControllerScript>();
    }


    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag(colliderTagName))
        {
            if(isAdsToBeUsed)
            {
                Game_Analytics_Script.Instance.IntAdsCalled("Crane pile operation");
                AdsManager.Instance.ShowInterstitialAd();
            }

            if (isToActivate)
            {
                for (int i = 0; i < toActivateObjects.Length; i++)
                {
                    toActivateObjects[i].SetActive(true);
                }
            }

            // Destroy takes effect at the end of the frame, so the steps below still run in this
            // call. Removing the parent keeps the trigger from firing again.
            Destroy(gameObject.transform.parent.gameObject);


            if(updateInfoPanel)
            {
                // Hides the incomplete-image entry at infoPanelImageNumber.
                gameManagerScript.infoPanelObjects.gameIncompleteImages[infoPanelImageNumber].SetActive(false);
            }

            

            if (isInfoPanelToPopedup)
            {
                gameManagerScript.infoPanelActivationObjectiveComplete();                
            }

            if(isToDeactivate)
            {
                for (int i = 0; i < toDeactivateObjects.Length; i++)
                {
                    toDeactivateObjects[i].SetActive(false);
                }
            }

            if(isRccCameraToActivate)
            {
                // Sets cameraSwitchCount to -1 right before ChangeCamera runs.
                rccCameraManager.cameraSwitchCount = -1;
                rccCameraManager.ChangeCamera();   
            }

        }
    }
}
