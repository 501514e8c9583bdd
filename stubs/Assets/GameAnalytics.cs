// Stand-in for the analytics service's Game_Analytics_Script: each event is logged.
using UnityEngine;

public class Game_Analytics_Script : Singleton<Game_Analytics_Script>
{
	public void IntAdsCalled (string placement)
	{
		Debug.Log ("Analytics: interstitial ad called, " + placement);
	}

	public void LevelLoading ()
	{
		Debug.Log ("Analytics: level loading");
	}

	public void RewardedAdsCalled (string placement)
	{
		Debug.Log ("Analytics: rewarded ad called, " + placement);
	}
}
