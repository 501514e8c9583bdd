// Stand-in for the FGL Enhance ads SDK: interstitials are counted; a rewarded ad answers what a test has set, unavailable by default.
using System;

public static class FGLEnhance
{
	public enum RewardType { Coins }

	public enum RewardedAdAnswer { Unavailable, Declined, Granted }

	public static int InterstitialsShown;
	public static RewardedAdAnswer RewardedAnswer = RewardedAdAnswer.Unavailable;

	public static void ShowInterstitialAd (string placement)
	{
		InterstitialsShown++;
	}

	public static void ShowRewardedAd (string placement, Action<RewardType, int> granted, Action declined, Action unavailable)
	{
		switch (RewardedAnswer) {
		case RewardedAdAnswer.Granted:
			granted (RewardType.Coins, 0);
			break;
		case RewardedAdAnswer.Declined:
			declined ();
			break;
		default:
			unavailable ();
			break;
		}
	}
}
