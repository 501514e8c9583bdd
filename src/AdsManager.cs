/*
 * Routes ad requests to FGLEnhance and reacts to the result of a rewarded ad. ShowRewardedAd
 * stores the task controller it is given. On a grant, it raises disablingIntAdsEventPublisher and
 * calls skipTask on that stored controller. On a decline or when no ad is available, it writes a
 * message into the game controller's objective elements and clears it two seconds later through
 * disablePanel. gameManager is looked up in Start, so the failure handlers rely on Start having
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsManager : Singleton<AdsManager>
{
    #region DISABLING INTERSTITIAL ADS
    public delegate void disablingIntAdsHandler();
    /// <summary>
    /// Static event raised only when a rewarded ad is granted; FinalDestination subscribes to it to
    /// turn off its own interstitial ad.
    /// </summary>
    public static event disablingIntAdsHandler disablingIntAdsEventPublisher;
    #endregion

    public bool  Rewarded = false;

    public int RewardedCoins;
    public taskSkipController theRequiredSkipTask;

    public GameControllerScript gameManager;
    void Start()
    {
       gameManager = GameObject.FindObjectOfType<GameControllerScript>() ;
     }

    #region Functions ADS Code
    public void ShowInterstitialAd()
    {
        FGLEnhance.ShowInterstitialAd("default");
    }

    public void ShowRewardedAd(taskSkipController _TaskController)
    {
       // Stored before the request because the grant callback runs later and needs this controller
       // to skip the task.
       theRequiredSkipTask = _TaskController;
       FGLEnhance.ShowRewardedAd("NEUTRAL", OnRewardGranted, OnRewardDeclined, OnRewardUnavailable);

       Debug.Log("The Ads got called");
    }

    private void OnRewardGranted(FGLEnhance.RewardType rewardType, int _coin)
    {
        // Raising an event with no subscribers would throw a NullReferenceException, so it is
        // checked first.
        if (disablingIntAdsEventPublisher != null)
        {
            disablingIntAdsEventPublisher();
        }
        theRequiredSkipTask.skipTask();

        Debug.Log("The reward is granted");
    }

    private void OnRewardDeclined()
    {
        Rewarded = false;
        gameManager.objectiveElements[0].transform.GetChild(0).gameObject.SetActive(true);
        gameManager.objectiveElements[1].GetComponent<Text>().text = "Sorry, Ad failed to load";
        // Invoke calls by method name, so disablePanel must keep this exact name; after 2 seconds
        // it hides the child and empties the text set above.
        Invoke("disablePanel", 2);
    }

    private void OnRewardUnavailable()
    {
        Rewarded = false;
        gameManager.objectiveElements[0].transform.GetChild(0).gameObject.SetActive(true);
        gameManager.objectiveElements[1].GetComponent<Text>().text = "Sorry, Ad unavailible";
        Invoke("disablePanel", 2);
    }

    void disablePanel()
    {
        gameManager.objectiveElements[0].transform.GetChild(0).gameObject.SetActive(false);
        gameManager.objectiveElements[1].GetComponent<Text>().text = string.Empty;
    }
    #endregion

}
