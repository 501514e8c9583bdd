/*
 * Every five minutes shows an interstitial ad. When a GameControllerScript is present, its
 * objective panel first shows a three-second warning, and disablePanel then shows the ad and
 * clears the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class adsAfter5Min : Singleton<adsAfter5Min>
{
	GameControllerScript gameManager;

	// Use this for initialization
	void Start () {
		// The first call comes 300 seconds after Start, then every 300 seconds.
		InvokeRepeating ("playAd", 300f, 300f);
	}

	void playAd()
	{
        if (FindObjectOfType<GameControllerScript>() != null)
        {
            gameManager = FindObjectOfType<GameControllerScript>();
            FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(true);
            FindObjectOfType<GameControllerScript>().objectiveElements[1].GetComponent<Text>().text = "Ad in 3 sec";

            // The ad is logged and shown here, after the warning, not in playAd.
            Invoke("disablePanel", 3f);
        }
        else
        {
            Game_Analytics_Script.Instance.IntAdsCalled("Ads afther 5 minutes...playAd");
            AdsManager.Instance.ShowInterstitialAd();
        }
    }

	void disablePanel()
	{
        Game_Analytics_Script.Instance.IntAdsCalled("Ads afther 5 minutes...disablePanel");
        AdsManager.Instance.ShowInterstitialAd();
        FindObjectOfType<GameControllerScript>().objectiveElements[0].SetActive(false);
        FindObjectOfType<GameControllerScript>().objectiveElements[1].GetComponent<Text>().text = string.Empty;
    }
}
