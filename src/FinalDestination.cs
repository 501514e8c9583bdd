/*
 * Runs a parking objective from trigger contacts. Each desiredTag collider that enters raises the
 * static colliderCount, records its car controller and that car's distance to MidPoint, and starts
 * the per-frame check. While the check runs, Update fills the bar, counts time while distanceIs is
 * under 3, and on completion runs the configured steps: interstitial ad, object toggles, info
 * panel, handing the minimap to nextObjective, changing the player, and the cutscene. Awake
 * subscribes to three static events and deactivateDelagates removes them. The statics
 * colliderCount and reached are shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using CinemaDirector;

/// <summary>
/// Parking objective. A desiredTag collider entering the trigger starts filling the bar. The
/// objective completes once the car has held still within 3 of the midpoint long enough.
/// </summary>
public class FinalDestination : MonoBehaviour
{
    [Header(" ---- GameObjects ---- ")]
    public GameObject parkingCube;
    public static bool reached = false;
    public Transform MidPoint;
    public GameObject nextObjective;

    [Header(" ---- Cutscene Objects -- ")]
    public bool isCutsceneRequired;
    public Cutscene truckLoadingCutscene;
    public int infoPanelImageNumber;

    [Header(" --- Should Info Panel be Poped Up --- ")]
    public bool isInfoPanelToPopedup;

    [Header(" --- Tag To Be Detected --- ")]
    public string desiredTag;

    [Header(" ---- Float values --- ")]
    public float invoketym;
    public float minimumDistance;
    public float distanceIs;
    public float fill_value;
    public float t;
    /// <summary>
    /// Compared against colliderCount in the completion check.
    /// </summary>
    public float collidersToBeDetected;   // if 2 desiredTag then colliderCount must be greater than or equal to 2

    [Header(" - Filling Bar Images -")]
    public Image parkingEmpty;
    public Image parkingFill;

    /// <summary>
    /// Static, so every FinalDestination in the scene adds to and clears the same count.
    /// </summary>
    public static int colliderCount;

    public int div_val;

    private Transform player;
    private float counter;
    private float maxDistance;
    private bool startTimer;
    private float timer;
    private int time;
    private RCC_CarControllerV3 controller;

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

    [Header(" --- Will New Player Be Activated --- ")]
    public bool activateNewPlayer = true;

    [Header(" --- Will Info Panel Be Activated ---- ")]
    public bool updateInfoPanel = true;

    public float timerComparisonValue = 3f;

    /// <summary>
    /// Subscribing in Awake means the handlers are attached before any Start runs and before the
    /// game controller can raise its events.
    /// </summary>
    private void Awake()
    {
        // These static events keep a reference to this instance until deactivateDelagates removes
        // each handler.
        GameControllerScript.deactivateAllDelegatesEventPublisher += deactivateDelagates;
        // Enables this objective's minimap marker once the game controller reports that the engine
        // has started.
        GameControllerScript.engineHasStartedPublisher += activateMinimapObjective;
        // After a granted rewarded ad, this objective stops showing its interstitial on
        // completion.
        AdsManager.disablingIntAdsEventPublisher += deactivateIsAdsToBeUsed;
    }

    void Start()
    {
        // Statics keep their values across scene loads, so they are reset here.
        colliderCount = 0;
        timer = 0f;
        reached = false;
        startTimer = false;

        // The player is found by tag two seconds later; it is only read in the completion check,
        // which needs a trigger entry first.
        Invoke("findCar", 2f);
    }

    public void findCar()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (startTimer == true)
        {
            parkingEmpty.gameObject.SetActive(true);

            // Only the first matching branch fills the bar in a frame. A colliderCount above 5
            // matches none of them. For example, with colliderCount 2 and t at 0, the second
            // branch calls parkingBarFill.
            if (colliderCount == 1 && t < 0.2)
            {
                div_val = 1;
                parkingBarFill();
            }
            else if (colliderCount == 2 && t < 0.4)
            {
                div_val = 2;
                parkingBarFill();
            }
            else if (colliderCount == 3 && t < 0.6)
            {
                div_val = 3;
                parkingBarFill();
            }
            else if (colliderCount == 4 && t < 0.8)
            {
                div_val = 4;
                parkingBarFill();
            }
            else if (colliderCount == 5 && t < 1)
            {
                div_val = 5;
                parkingBarFill();
            }

            // distanceIs is only recomputed in parkingBarFill, so this test uses the value from
            // the last frame that filled the bar.
            if (distanceIs < 3f)
            {
                print("------ crossed distanIsBarrier ------ ");
                print(" ----- collider count ---- " + colliderCount);
                // The timer keeps its value if the car drifts back past 3; only a trigger exit
                // resets it.
                timer += Time.deltaTime;
                // All three conditions must hold in the same frame: enough time inside 3, speed
                // under 2, and at least collidersToBeDetected contacts.
                if (timer >= timerComparisonValue && player.GetComponent<RCC_CarControllerV3>().speed < 2 && colliderCount >= collidersToBeDetected)
                {
                    print(" ---------- final barrier crossed ----------- ");
                    // Clearing startTimer sends the next Update into the else branch, which hides
                    // the bar and zeroes colliderCount and t.
                    startTimer = false;
                    reached = true;

                    if (isAdsToBeUsed == true)
                    {
                        print("in ads showing area ------------------------");
                        Game_Analytics_Script.Instance.IntAdsCalled(string.Empty);
                        AdsManager.Instance.ShowInterstitialAd();
                    }

                    if(useFadeInImage == true)
                    {
                        fadeInImage.SetActive(true);
                    }

                    if(isExtraObjectsToActivate == true)
                    {
                        for(int i = 0, j = extraObjectsToActivate.Length; i < j; i++)
                        {
                            extraObjectsToActivate[i].SetActive(true);
                        }
                    }

                    if(isExtraObjectsToDeactivate == true)
                    {
                        for (int i = 0, j = extraObjectsToDeactivate.Length; i < j; i++)
                        {
                            extraObjectsToDeactivate[i].SetActive(false);
                        }
                    }
                    if(updateInfoPanel == true)
                    {
                        // infoPanelImageNumber must be a valid index into gameIncompleteImages.
                        gameManagerScript.infoPanelObjects.gameIncompleteImages[infoPanelImageNumber].SetActive(false);
                    }
                    if(isInfoPanelToPopedup == true)
                    {
                        gameManagerScript.infoPanelActivationObjectiveComplete();
                    }
                    if (nextObjective != null)
                    {
                        GetComponent<bl_MiniMapItem>().HideItem();

                        nextObjective.SetActive(true);
                        if(nextObjective.GetComponentInChildren<bl_MiniMapItem>() != null)
                        {
                            nextObjective.GetComponentInChildren<bl_MiniMapItem>().enabled = true;
                        }

                        // Unity defers Destroy to the end of the frame, so the lines after it in
                        // this frame still run.
                        Destroy(gameObject.transform.parent.gameObject);   // destroying the entire race_mode_desination part not the final destination script object

                        parkingEmpty.gameObject.SetActive(false);
                        parkingFill.fillAmount = 0f;
                    }
                    if(activateNewPlayer == true)
                    {
                        print("----- player change is called ------");
                        gameManagerScript.changingPlayer();
                    }

                    if (isCutsceneRequired == true)
                    {
                        truckLoadingCutscene.Play();
                    }

                }
            }
        }
        else
        {
            // Runs every frame while no car is inside, so the bar stays hidden and the count is
            // cleared.
            parkingEmpty.gameObject.SetActive(false);
            parkingFill.fillAmount = 0f;
            colliderCount = 0;
            t = 0f;
        }
        time = Mathf.FloorToInt(1 - timer);
    }

    public void parkingBarFill()
    {
        distanceIs = Vector3.Distance(controller.COM.transform.position, MidPoint.position);
        // With maxDistance 10 at entry, minimumDistance 1, distanceIs 4 and fill_value 1, the fill
        // is ((10−4)+1)/10 = 0.7. At the moment of entry it equals
        // minimumDistance/maxDistance×fill_value.
        parkingFill.fillAmount = (((maxDistance - distanceIs) + minimumDistance) / maxDistance) * fill_value;
        print(" ------ in parkingBarFill function ----- ");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == desiredTag)
        {
            // GetComponentInParent allows the tagged collider to sit on a child of the car. Each
            // entry overwrites controller and maxDistance with the latest car.
            controller = other.GetComponentInParent<RCC_CarControllerV3>();
            colliderCount++;
            maxDistance = Vector3.Distance(controller.COM.transform.position, MidPoint.position);
            startTimer = true;
            print(" ------ collision took place ------- ");
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == desiredTag)
        {
            // Any one tagged collider leaving stops the check without lowering colliderCount; the
            // next Update's else branch zeroes it.
            startTimer = false;
            timer = 0f;
            print(" ------ collision exited --------- ");
        }
    }

    private void activateMinimapObjective()
    {
        GetComponent<bl_MiniMapItem>().enabled = true;
    }

    public void deactivateIsAdsToBeUsed()
    {
        isAdsToBeUsed = false;
    }

    /// <summary>
    /// Removes exactly the three handlers added in Awake, including its own subscription.
    /// </summary>
    public void deactivateDelagates()
    {
        GameControllerScript.deactivateAllDelegatesEventPublisher -= deactivateDelagates;
        GameControllerScript.engineHasStartedPublisher -= activateMinimapObjective;
        AdsManager.disablingIntAdsEventPublisher -= deactivateIsAdsToBeUsed;
    }

}
