using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndPanelTests : SceneTest
{
	// The story level played to gameplay: objective, buttons chosen, engine started.
	static StoryLevel Play()
	{
		StoryLevel level = StoryLevel.Build();
		Host.Run(2.5f);
		level.game.selectControls(0);
		level.game.toggleEngine();
		Host.Run(1.5f);
		return level;
	}

	static GameObject Notice(StoryLevel level) => level.game.objectiveElements[0].transform.GetChild(0).gameObject;

	// The driven vehicle stays in the task's parking until the task completes.
	static void Park(StoryLevel level, int task) =>
		EnterAndStayUntilGone(level.parkings[task].gameObject, System.Array.Find(level.vehicles, v => v.CompareTag("Player")).GetComponent<Collider>());

	// Job 7: lights and sounds reach the driven vehicle, the next one after the hand-over.
	[Fact]
	public void LightAndSoundButtonsReachTheDrivenVehicle()
	{
		StoryLevel level = Play();
		GameControllerScript game = level.game;
		LightController lights = level.lights[0];
		game.leftInd();
		Assert.True(lights.leftIndicator.activeSelf);
		game.rightInd();
		Assert.True(lights.rightIndicator.activeSelf);
		// The indicators exclude each other: turning one on turns the other off.
		Assert.False(lights.leftIndicator.activeSelf);
		game.leftInd();
		Assert.True(lights.leftIndicator.activeSelf);
		Assert.False(lights.rightIndicator.activeSelf);
		game.doubleInd();
		Assert.True(lights.leftIndicator.activeSelf && lights.rightIndicator.activeSelf);
		game.doubleInd();
		// A second doubleInd turns both indicators off, so it toggles the pair.
		Assert.False(lights.leftIndicator.activeSelf || lights.rightIndicator.activeSelf);
		game.frontLights();
		Assert.True(lights.frontLights.activeSelf);
		for (int sound = 0; sound < 5; sound++) game.playSound(sound);
		AudioSource[] played = { lights.reverseSound, lights.brakeSound, lights.wiperSound, lights.hornSound, lights.radioChatter };
		Assert.All(played, source => Assert.Equal(1, source.playCount));
		// Index 5 is past the five sounds, so it only logs and plays nothing.
		game.playSound(5);
		Assert.Contains("Wrong entry in playSound", Host.Log);

		Park(level, 0);
		game.frontLights();
		game.playSound(3);
		// After the hand-over, the buttons reach lights[1], and the first vehicle's horn stays at
		// its one play.
		Assert.True(level.lights[1].frontLights.activeSelf);
		Assert.Equal(1, level.lights[1].hornSound.playCount);
		Assert.Equal(1, lights.hornSound.playCount);
	}

	// Job 8: the info button flips the panel; a completed objective pops it up for 3 s.
	[Fact]
	public void InfoPanelFlipsAndPopsUpForThreeSecondsOnObjectiveComplete()
	{
		StoryLevel level = Play();
		GameControllerScript game = level.game;
		DOTweenAnimation tween = game.infoPanel.GetComponent<DOTweenAnimation>();
		Button button = game.controls[8].transform.GetChild(0).GetComponent<Button>();
		Image icon = game.controls[8].transform.GetChild(3).GetComponent<Image>();
		Assert.True(tween.isPlaying && !tween.isBackwards && button.enabled);

		game.infoPanelFunction();
		Assert.True(tween.isBackwards);
		Assert.False(button.enabled);
		Assert.Equal(Color.cyan, icon.color);
		game.infoPanelFunction();
		Assert.False(tween.isBackwards);
		Assert.True(button.enabled);
		Assert.Equal(Color.white, icon.color);

		game.infoPanelActivationObjectiveComplete();
		Assert.True(tween.isBackwards);
		Assert.False(button.enabled);
		// 2.9 s and then 0.2 s more fall on either side of the 3 s mark.
		Host.Run(2.9f);
		Assert.True(tween.isBackwards);
		Host.Run(0.2f);
		Assert.False(tween.isBackwards);
		Assert.True(button.enabled);
	}

	// Job 8: the skip button follows the first task whose incomplete image is on; updateInfoPanel
	// hides that image.
	[Fact]
	public void SkipButtonAndInfoImageFollowTheFirstMarkedTask()
	{
		StoryLevel level = Play();
		GameControllerScript.info info = level.game.infoPanelObjects;
		Assert.True(info.skipTaskButton[0].activeSelf);
		Assert.False(info.skipTaskButton[1].activeSelf);

		Park(level, 0);
		Assert.False(info.skipTaskButton[0].activeSelf);
		Assert.True(info.skipTaskButton[1].activeSelf);

		level.game.updateInfoPanel();
		Assert.False(info.gameIncompleteImages[1].activeSelf);
	}

	// Job 9: the camera's sixth mode shows the camera name for 3 s; another mode hides it at once.
	[Fact]
	public void CameraNameShowsForThreeSecondsInModeSix()
	{
		StoryLevel level = Play();
		GameObject cameraName = level.game.cameraNameText;
		// Five changes leave the name hidden, and the sixth shows it.
		for (int i = 0; i < 5; i++) level.rccCamera.ChangeCamera();
		Assert.False(cameraName.activeSelf);
		level.rccCamera.ChangeCamera();
		Assert.True(cameraName.activeSelf);
		Host.Run(2.9f);
		Assert.True(cameraName.activeSelf);
		Host.Run(0.2f);
		Assert.False(cameraName.activeSelf);

		// After 6 + 7 = 13 changes the name shows again, so the camera comes back to the same mode
		// every seven changes.
		for (int i = 0; i < 7; i++) level.rccCamera.ChangeCamera();
		Assert.True(cameraName.activeSelf);
		level.rccCamera.ChangeCamera();
		Assert.False(cameraName.activeSelf);
	}

	// Job 10: a granted rewarded ad skips the task.
	[Fact]
	public void GrantedRewardedAdSkipsTheTask()
	{
		StoryLevel level = Play();
		GameObject hud = Object.FindObjectOfType<bl_HudManager>().gameObject;
		taskSkipController skip = level.game.infoPanelObjects.skipTaskButton[0].GetComponent<taskSkipController>();
		FGLEnhance.RewardedAnswer = FGLEnhance.RewardedAdAnswer.Granted;
		level.parkings[0].SendMessage("OnTriggerEnter", level.vehicles[0].GetComponent<Collider>());

		skip.WatchAdToSkip();

		Assert.True(skip.panel.activeSelf);
		Assert.False(hud.activeSelf);
		Assert.Equal(1, taskSkipController.skipTaskCallsCount);
		Assert.False(level.targets[0].activeSelf);
		Assert.True(level.targets[1].activeSelf);
		Assert.False(level.parkings[0].parkingBase.gameObject.activeSelf);
		Assert.Equal("Player", level.vehicles[1].tag);
		Assert.Equal("Untagged", level.vehicles[0].tag);
		// The skipped vehicle is left at the task's target.
		Assert.Equal(level.targets[0].transform.position, level.vehicles[0].transform.position);
		Assert.False(level.game.infoPanelObjects.gameIncompleteImages[0].activeSelf);
		Host.Run(3);
		Assert.False(skip.panel.activeSelf);
		Assert.True(hud.activeSelf);
		Assert.False(level.game.infoPanel.GetComponent<DOTweenAnimation>().isBackwards);
	}

	// Job 10: offline, declined and unavailable each show their notice, then clear it; nothing is skipped.
	[Theory]
	[InlineData(NetworkReachability.NotReachable, FGLEnhance.RewardedAdAnswer.Granted, "Please connect to the internet to avail this feature", 3)]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, FGLEnhance.RewardedAdAnswer.Declined, "Sorry, Ad failed to load", 2)]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, FGLEnhance.RewardedAdAnswer.Unavailable, "Sorry, Ad unavailible", 2)]
	public void RefusedSkipShowsItsNoticeForAWhile(NetworkReachability network, FGLEnhance.RewardedAdAnswer answer, string message, float seconds)
	{
		StoryLevel level = Play();
		Host.InternetReachability = network;
		FGLEnhance.RewardedAnswer = answer;

		level.game.infoPanelObjects.skipTaskButton[0].GetComponent<taskSkipController>().WatchAdToSkip();

		Assert.True(Notice(level).activeSelf);
		Assert.True(level.notice.gameObject.activeInHierarchy);
		Assert.Equal(message, level.notice.text);
		Assert.Equal(0, taskSkipController.skipTaskCallsCount);
		Assert.Equal("Player", level.vehicles[0].tag);
		// seconds - 0.1 and then 0.2 more fall on either side of the notice's end: 3 s offline, 2
		// s otherwise.
		Host.Run(seconds - 0.1f);
		Assert.Equal(message, level.notice.text);
		Host.Run(0.2f);
		Assert.False(Notice(level).activeSelf);
		Assert.Equal("", level.notice.text);
	}

	// Job 10: once a rewarded skip was granted in the level, a parking shows no interstitial.
	[Theory]
	[InlineData(FGLEnhance.RewardedAdAnswer.Granted, 0)]
	[InlineData(FGLEnhance.RewardedAdAnswer.Declined, 1)]
	public void ParkingShowsNoInterstitialOnceASkipWasGranted(FGLEnhance.RewardedAdAnswer answer, int shown)
	{
		StoryLevel level = Play();
		// Parking 1 is set to use ads and its target is shown, so that parking there can reach the
		// interstitial.
		level.parkings[1].isAdsToBeUsed = true;
		level.targets[1].SetActive(true);
		FGLEnhance.RewardedAnswer = answer;
		level.game.infoPanelObjects.skipTaskButton[0].GetComponent<taskSkipController>().WatchAdToSkip();
		Park(level, 1);
		Assert.Equal(shown, Host.Log.Count(line => line == "Analytics: interstitial ad called, Parking destination"));
	}

	/// <summary>
	/// Frames of 0.1 s can overshoot the time by up to one frame, which is why the checks keep a
	/// 0.2 s margin.
	/// </summary>
	static void RunTo(float time) { while (Time.time < time) Host.Frame(0.1f); }

	// Job 11: every 300 s, on a level a 3 s notice then the interstitial, elsewhere the interstitial at once.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void InterstitialEveryFiveMinutes(bool onALevel)
	{
		StoryLevel level = onALevel ? Play() : null;
		new GameObject("Ads after 5 min").AddComponent<adsAfter5Min>();
		// The 300 s periods are counted from the time after this first frame.
		Host.Frame();
		float start = Time.time;
		for (int round = 1; round <= 2; round++)
		{
			// Round 1 is due at start + 300 and round 2 at start + 600.
			float due = start + 300 * round;
			RunTo(due - 0.2f);
			Assert.Equal(round - 1, FGLEnhance.InterstitialsShown);
			RunTo(due + 0.2f);
			if (onALevel)
			{
				Assert.True(level.game.objectiveElements[0].activeSelf);
				Assert.Equal("Ad in 3 sec", level.notice.text);
				// On a level, the interstitial comes 3 s after it is due, between +2.8 s and +3.2
				// s.
				RunTo(due + 2.8f);
				Assert.Equal(round - 1, FGLEnhance.InterstitialsShown);
				RunTo(due + 3.2f);
				Assert.False(level.game.objectiveElements[0].activeSelf);
				Assert.Equal("", level.notice.text);
			}
			// Off a level, the count has already risen within 0.2 s of the due time.
			Assert.Equal(round, FGLEnhance.InterstitialsShown);
		}
	}
}
