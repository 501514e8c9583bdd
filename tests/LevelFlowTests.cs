/*
 * Drives whole story and free-roam levels through the game controller. A run loads a scene by
 * build index, builds the level's vehicles, parkings and targets, picks controls, and starts the
 * engine. From there it hands control from vehicle to vehicle, clears or loses the level, pauses,
 * and loads the next scene through the loading bar. The helpers Level, Playing and NextPlaying
 * wrap the common start-up order: the scene is loaded and given a frame before the level is built,
 * and controls are chosen before the engine is toggled. Assertions read the controller's state,
 * panels, PlayerPrefs keys, steering settings and camera, along with the host's ad, URL and log
 * records.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

public class LevelFlowTests : SceneTest
{
	[Fact]
	public void StoryLevelPlaysFromObjectiveToLevelClearAndNextLevel()
	{
		// The scene gets a frame before the level is built, which is the same order Level uses.
		Application.LoadLevel(3);
		Host.Frame();
		// Score is seeded with 100, so the 120 gained by clearing appears as 220.
		PlayerPrefs.SetInt("Score", 100);
		StoryLevel level = StoryLevel.Build();
		// The 2.5 seconds lets the loading screen, which hides about two seconds after start, go
		// away before controls are picked.
		Host.Run(2.5f);
		level.game.selectControls(1);
		level.game.toggleEngine();
		Host.Run(1.5f);
		Assert.True(level.cars[0].engineRunning);

		for (int task = 0; task < 2; task++)
		{
			// Parking each task's vehicle completes that task, and the second completion clears
			// the level.
			EnterAndStayUntilGone(level.parkings[task].gameObject, level.vehicles[task].GetComponent<Collider>());
			Host.Run(1.5f);
		}

		Assert.Equal(GameControllerScript.GameState.isLevelClear, level.game.currentState);
		Assert.Equal("Player", level.vehicles[1].tag);
		Assert.Equal(220, PlayerPrefs.GetInt("Score"));
		// All three stars under the clear canvas are active when no task was skipped.
		Assert.Equal(3, level.game.starsLevelClearCanvas.Cast<Transform>().Count(s => s.gameObject.activeSelf));
		// Button 2 loads the next build index, 4, once the loading bar finishes.
		level.game.levelClearMenu(2);
		Host.Run(5);
		Assert.Equal(4, Application.loadedLevel);
	}

	// The level on its build index after its first frame (objective passed, controls offered).
	static StoryLevel Level(int scene = 3, int[] numbers = null, bool freeRoam = false)
	{
		// The numbers argument lists the vehicle slots the level fills. Tests then index vehicles,
		// cars and panels by slot number, for example slot 5 for the mixer.
		Application.LoadLevel(scene);
		Host.Frame();
		StoryLevel level = StoryLevel.Build(null, numbers, freeRoam);
		Host.Frame();
		return level;
	}

	// The same with steering chosen and the engine started.
	static StoryLevel Playing(int scene = 3, int[] numbers = null)
	{
		StoryLevel level = Level(scene, numbers);
		level.game.selectControls(1);
		level.game.toggleEngine();
		// The 1.5 seconds lets the engine report running, which happens about a second after
		// toggling.
		Host.Run(1.5f);
		return level;
	}

	// The scene that a menu button loads, built once the loading bar is done, with the engine started.
	static StoryLevel NextPlaying()
	{
		// Two seconds lets the loading bar finish, because a menu scene swaps in by about 1.6
		// seconds.
		Host.Run(2);
		StoryLevel level = StoryLevel.Build();
		Host.Frame();
		level.game.selectControls(1);
		level.game.toggleEngine();
		return level;
	}

	static GameControllerScript.GameState State(StoryLevel level) => level.game.currentState;

	/// <summary>
	/// Returns active flags in array order, so a whole set of panels can be compared at once.
	/// </summary>
	static bool[] Shown(GameObject[] objects) => objects.Select(o => o.activeSelf).ToArray();

	// 1. Story start

	[Fact]
	public void StoryStartOffersControlsWaitsForTheEngineAndEntersGameplay()
	{
		StoryLevel level = Level();
		// A marker whose minimap item starts disabled shows that starting the engine enables
		// change-player markers.
		GameObject marker = Make("Change player objective");
		marker.AddComponent<bl_MiniMapItem>().enabled = false;
		marker.AddComponent<changePlayerObjectiveCompleted>();
		GameControllerScript game = level.game;

		// Assert.False on a Unity object uses its bool conversion, so objective element 3 must be
		// missing or destroyed at this point.
		Assert.True(game.controlDialogue.activeSelf);
		Assert.False(game.objectiveElements[3]);
		Host.Run(1.9f);
		Assert.True(game.loadingScreen.activeSelf);
		Host.Run(0.2f);
		Assert.False(game.loadingScreen.activeSelf);

		// Type 1 means steering wheel only. Choosing it moves the state to waiting for start and
		// shows the first summary panel.
		game.selectControls(1);
		Assert.True(level.cars[0].RCCSettingsInstance.useSteeringWheelForSteering);
		Assert.False(level.cars[0].RCCSettingsInstance.useAccelerometerForSteering);
		Assert.Equal(GameControllerScript.GameState.isWaitForStart, State(level));
		Assert.False(game.controlDialogue.activeSelf);
		Assert.True(game.summaryPanels[0].activeSelf);

		// Starting the engine raises the volume to 1, hides the engine button and enters gameplay.
		// The engine reports running about a second later.
		game.toggleEngine();
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(game.controls[game.engineButton].activeSelf);
		Assert.True(game.controllerPanels[0].activeSelf);
		Assert.True(game.infoPanel.activeSelf);
		Assert.True(marker.GetComponent<bl_MiniMapItem>().enabled);
		Assert.Equal(GameControllerScript.GameState.isGamePlay, State(level));
		Host.Run(1.1f);
		Assert.True(level.cars[0].engineRunning);

		// A later toggle leaves the volume as it finds it, so the zero set here stays.
		AudioListener.volume = 0;
		game.toggleEngine();
		Assert.Equal(0f, AudioListener.volume);

		// Speed is shown truncated, not rounded, so 12.7 reads 12.
		level.cars[0].speed = 12.7f;
		Host.Frame();
		Assert.Equal("12", game.vehicleSpeedText.text);
	}

	[Fact]
	public void EngineStartKeepsTheSoundOffThatThePlayerChose()
	{
		// A stored Sound value of 0 keeps the listener muted when the engine starts.
		PlayerPrefs.SetInt("Sound", 0);
		StoryLevel level = Level();
		level.game.selectControls(1);
		level.game.toggleEngine();
		Assert.Equal(0f, AudioListener.volume);
	}

	[Theory]
	[InlineData(0, false, false)]
	[InlineData(2, false, true)]
	public void ControlChoiceSetsTheSteeringFlags(int type, bool wheel, bool accelerometer)
	{
		StoryLevel level = Level();
		RCC_Settings settings = level.cars[0].RCCSettingsInstance;
		// Both flags start true so each case proves they are overwritten. Type 0 clears both, and
		// type 2 sets only the accelerometer.
		settings.useSteeringWheelForSteering = settings.useAccelerometerForSteering = true;
		level.game.selectControls(type);
		Assert.Equal(wheel, settings.useSteeringWheelForSteering);
		Assert.Equal(accelerometer, settings.useAccelerometerForSteering);
	}

	// 2. Hand-over

	[Fact]
	public void ParkingHandsTheLevelOverToTheNextVehicleAndTheLastEntryClearsIt()
	{
		StoryLevel level = Playing();
		GameControllerScript game = level.game;
		// The orbit mode, switch count and nonzero speed are set up so the hand-over's camera
		// reset and car stop can be seen.
		level.rccCamera.cameraSwitchCount = 6;
		level.rccCamera.cameraMode = RCC_Camera.CameraMode.ORBIT;
		level.rccCamera.orbitCamera.SetActive(true);
		level.cars[0].speed = 5;

		// The outgoing vehicle loses the Player tag, turns kinematic, and is stopped and disabled.
		// The next vehicle gains the tag, physics and control, and the panels, scripts, summary
		// and camera all move to index 1.
		EnterAndStayUntilGone(level.parkings[0].gameObject, level.vehicles[0].GetComponent<Collider>());

		Assert.Equal("Untagged", level.vehicles[0].tag);
		Assert.True(level.vehicles[0].GetComponent<Rigidbody>().isKinematic);
		Assert.False(level.cars[0].canControl);
		Assert.Equal(0f, level.cars[0].speed);
		Assert.False(level.cars[0].enabled);
		Assert.Equal("Player", level.vehicles[1].tag);
		Assert.True(level.vehicles[1].activeSelf);
		Assert.False(level.vehicles[1].GetComponent<Rigidbody>().isKinematic);
		Assert.True(level.cars[1].enabled && level.cars[1].canControl);
		Assert.Equal(new[] { false, true }, Shown(game.controllerPanels));
		Assert.Equal(new[] { false, true }, Shown(game.controllersScripts));
		Assert.True(game.summaryPanels[1].activeSelf);
		Assert.Equal(level.vehicles[1].transform, level.rccCamera.playerCar);
		Assert.Equal(level.vehicles[1].transform.position, level.rccCamera.transform.position);
		Assert.NotEqual(RCC_Camera.CameraMode.ORBIT, level.rccCamera.cameraMode);
		Assert.False(level.rccCamera.orbitCamera.activeSelf);
		Host.Run(1.1f);
		Assert.True(level.cars[1].engineRunning);

		// One more player change after the last task clears the level.
		game.changingPlayer();
		Assert.Equal(GameControllerScript.GameState.isLevelClear, State(level));
	}

	[Theory]
	[InlineData(2)]
	[InlineData(5)]
	public void FollowCameraVehicleAndMixerTakeTheirOwnCameraBranch(int vehicle)
	{
		// Slots 2 and 5 both switch to the mixer and wheelbarrow camera and hide the main camera
		// and its button.
		StoryLevel level = Playing(3, new[] { 0, vehicle });
		GameControllerScript game = level.game;
		// The mixer camera anchor is moved so that the camera's placement on it can be checked.
		game.mixerCameraTransform.transform.position = new Vector3(1, 2, 3);
		game.changingPlayer();

		Assert.Equal("Player", level.vehicles[vehicle].tag);
		Assert.Equal("Untagged", level.vehicles[0].tag);
		Assert.False(level.cars[0].enabled);
		Assert.False(game.cameraObj.activeSelf);
		Assert.False(game.cameraButton.activeSelf);
		Assert.True(game.mixerAndWheelBarrowCamera.activeSelf);
		Assert.True(game.controllerPanels[vehicle].activeSelf);
		SmoothFollow follow = game.mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>();
		// Slot 2 uses SmoothFollow at distance 2.2 and height 1.25 and keeps its car enabled. Slot
		// 5 disables the follow, places the camera at the anchor, and turns on the mixer wheel and
		// its own controller script.
		if (vehicle == 2)
		{
			Assert.True(follow.enabled);
			Assert.Equal((2.2f, 1.25f), (follow.distance, follow.height));
			Assert.True(level.cars[2].enabled);
		}
		else
		{
			Assert.False(follow.enabled);
			Assert.Equal(new Vector3(1, 2, 3), game.mixerAndWheelBarrowCamera.transform.position);
			Assert.True(game.mixerSteeringWheel.activeSelf);
			Assert.True(game.controllersScripts[5].GetComponent<mixerControllerScript>().enabled);
		}
	}

	// 3. Level clear

	[Fact]
	public void LastTaskClearsTheLevelWithScoreCashUnlockStarsAndAnInterstitial()
	{
		PlayerPrefs.SetInt("Score", 100);
		StoryLevel level = Playing();
		// Two player changes finish both tasks. A frame later the clear dialogue, the score text,
		// one cleared level, three stars and one interstitial are expected.
		level.game.changingPlayer();
		level.game.changingPlayer();
		Host.Frame();

		Assert.True(level.game.levelClearDialogue.activeSelf);
		Assert.Equal(220, PlayerPrefs.GetInt("Score"));
		Assert.Equal(220, PlayerPrefs.GetInt("Cash"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelsCleared"));
		Assert.Equal("220", level.game.levelClearScore.text);
		Assert.Equal(3, level.game.starsLevelClearCanvas.Cast<Transform>().Count(s => s.gameObject.activeSelf));
		Assert.Equal(1, FGLEnhance.InterstitialsShown);
	}

	[Theory]
	[InlineData(3, 4, 4)]
	[InlineData(14, 0, 1)]
	[InlineData(15, 3, 3)]
	public void LevelClearUnlocksOneLevelOnlyBeyondTheClearedOnesAndBelowSixteen(int scene, int cleared, int after)
	{
		// The worked cases are: scene 3 with 4 cleared stays at 4, scene 14 with 0 cleared becomes
		// 1, and scene 15 with 3 cleared stays at 3.
		PlayerPrefs.SetInt("LevelsCleared", cleared);
		Playing(scene).game.LevelClear();
		Assert.Equal(after, PlayerPrefs.GetInt("LevelsCleared"));
	}

	[Theory]
	[InlineData(3, 1, 2, 1)]
	[InlineData(3, 2, 1, 0)]
	[InlineData(3, 3, 1, 1)]
	[InlineData(1, 0, 3, 0)]
	[InlineData(2, 0, 3, 0)]
	public void StarsLoseOneASkippedTaskAndNoInterstitialOnScenesOneTwoOrAllSkipped(int scene, int skipped, int stars, int ads)
	{
		StoryLevel level = Playing(scene);
		// The skip count is static and set directly. On scene 3, one skip gives 2 stars and an
		// interstitial, two skips give 1 star and none, and three give 1 star and one. Scenes 1
		// and 2 give 3 stars and no interstitial.
		taskSkipController.skipTaskCallsCount = skipped;
		level.game.LevelClear();
		Host.Frame();
		Assert.Equal(stars, level.game.starsLevelClearCanvas.Cast<Transform>().Count(s => s.gameObject.activeSelf));
		Assert.Equal(ads, FGLEnhance.InterstitialsShown);
	}

	[Theory]
	[InlineData("clear", 0, 0)]
	[InlineData("clear", 1, 3)]
	[InlineData("clear", 2, 4)]
	[InlineData("over", 0, 0)]
	[InlineData("over", 1, 3)]
	[InlineData("over", 2, 21)]
	[InlineData("pause", 0, 0)]
	[InlineData("pause", 1, 3)]
	public void MenuButtonLoadsItsSceneThroughTheLoadingBar(string menu, int button, int scene)
	{
		StoryLevel level = Playing();
		GameControllerScript game = level.game;
		if (menu == "clear") game.levelClearMenu(button);
		else if (menu == "over") game.gameOverMenu(button);
		else game.pauseElements(button);
		// Destinations by button: clear 0 loads 0, clear 1 reloads 3, clear 2 loads 4, over 2
		// loads 21, and pause 1 loads 3.
		Assert.True(game.loadingScreen.activeSelf);

		Host.Run(1.2f);
		// At 1.2 seconds the old scene is still loaded and the bar is between 0.6 and 0.8. By 1.6
		// seconds the new scene is in and the old controller is destroyed, so Assert.False on it
		// passes.
		Assert.Equal(3, Application.loadedLevel);
		Assert.InRange(game.loadingImage.fillAmount, 0.6f, 0.8f);
		Host.Run(0.4f);
		Assert.Equal(scene, Application.loadedLevel);
		Assert.False(game);
	}

	[Fact]
	public void LoadingBarReleasesTheSceneAfterTenSecondsAtTheLatest()
	{
		StoryLevel level = Playing();
		level.game.levelClearMenu(2);
		// Each frame here lasts one second. The scene is still 3 after 9 frames and is 4 within
		// three more, so even slow frames release the scene by about ten seconds.
		for (int second = 0; second < 9; second++) Host.Frame(1);
		Assert.Equal(3, Application.loadedLevel);
		Host.Frame(1); Host.Frame(1); Host.Frame(1);
		Assert.Equal(4, Application.loadedLevel);
	}

	[Fact]
	public void LevelClearPageButtonsOpenTheirPagesAndButtonThreeDoesNothing()
	{
		StoryLevel level = Playing();
		// Button 3 opens no page and starts no load. Buttons 4 to 6 each open a different page and
		// leave scene 3 loaded.
		level.game.levelClearMenu(3);
		Host.Run(1);
		Assert.Null(Application.lastOpenedURL);
		Assert.False(level.game.loadingScreen.activeSelf);

		string[] pages = new[] { 4, 5, 6 }.Select(b => { level.game.levelClearMenu(b); return Application.lastOpenedURL; }).ToArray();
		Assert.All(pages, Assert.NotNull);
		Assert.Equal(3, pages.Distinct().Count());
		Host.Run(1);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void ReplayAfterAHandOverAtAMarkerStartsTheEngine()
	{
		StoryLevel level = Playing();
		GameObject marker = Make("Change player marker");
		marker.AddComponent<bl_MiniMapItem>();
		marker.AddComponent<changePlayerObjectiveCompleted>().nextObjective = level.targets[1];
		// A collider tagged playerCollider on the first vehicle enters the marker and hands over
		// mid-level. A replay afterwards must still reach gameplay once the engine is toggled.
		Collider driver = Make("Driver", level.vehicles[0].transform).AddComponent<BoxCollider>();
		driver.tag = "playerCollider";
		EnterAndStayUntilGone(marker, driver);
		level.game.changingPlayer();
		level.game.levelClearMenu(1);

		Assert.Equal(GameControllerScript.GameState.isGamePlay, State(NextPlaying()));
	}

	[Fact]
	public void NextLevelStarsCountOnlyItsOwnSkips()
	{
		StoryLevel level = Playing();
		// A granted rewarded ad lets the first task's skip button skip that task in this level
		// only. The next level, with no skips of its own, still earns three stars.
		FGLEnhance.RewardedAnswer = FGLEnhance.RewardedAdAnswer.Granted;
		level.game.infoPanelObjects.skipTaskButton[0].GetComponent<taskSkipController>().WatchAdToSkip();
		level.game.changingPlayer();
		level.game.levelClearMenu(2);

		StoryLevel next = NextPlaying();
		next.game.changingPlayer();
		next.game.changingPlayer();
		Host.Frame();
		Assert.Equal(3, next.game.starsLevelClearCanvas.Cast<Transform>().Count(s => s.gameObject.activeSelf));
	}

	// 4. Game over

	[Theory]
	[InlineData(3, 1)]
	[InlineData(1, 0)]
	[InlineData(2, 0)]
	public void PlayerFallingIntoTheWaterEndsTheGame(int scene, int ads)
	{
		// The seeded score of 150 is the value the game-over screen should show.
		PlayerPrefs.SetInt("Score", 150);
		StoryLevel level = Playing(scene);
		GameControllerScript game = level.game;
		GameObject water = Make("Water");
		water.AddComponent<BoxCollider>().isTrigger = true;
		water.AddComponent<waterCollider>();
		Host.Frame();

		// Vehicle 1 is not the player yet, so its fall leaves gameplay running. Only the
		// Player-tagged vehicle ends the game.
		water.SendMessage("OnTriggerEnter", level.vehicles[1].GetComponent<Collider>());
		Assert.Equal(GameControllerScript.GameState.isGamePlay, State(level));
		water.SendMessage("OnTriggerEnter", level.vehicles[0].GetComponent<Collider>());

		Assert.Equal(GameControllerScript.GameState.isGameOver, State(level));
		Assert.Equal(1, PlayerPrefs.GetInt("GameOver"));
		Assert.True(game.gameOverDialogue.activeSelf);
		// On game over, only the first and last of the nine pause-menu controller images show, and
		// their parent is active.
		Assert.Equal(new[] { true, false, false, false, false, false, false, false, true }, Shown(game.controllerImagesPauseMenu));
		Assert.True(game.controllerImagesPauseMenu[0].transform.parent.gameObject.activeSelf);
		Assert.Equal("150", game.gameOverScore.text);
		Assert.Equal(ads, FGLEnhance.InterstitialsShown);
	}

	// 5. Pause

	[Fact]
	public void PauseShowsTheMenuAndResumeBringsTheControlsBackButTheEngineButton()
	{
		// Sound is set to 1 so that pausing can be seen muting and resuming can be seen restoring
		// volume 1.
		PlayerPrefs.SetInt("Sound", 1);
		StoryLevel level = Playing();
		GameControllerScript game = level.game;
		GameObject hud = Object.FindObjectOfType<bl_HudManager>().gameObject;

		game.pauseGame();
		Assert.False(hud.activeSelf);
		Assert.Equal(GameControllerScript.GameState.isPause, State(level));
		Assert.Equal(1, PlayerPrefs.GetInt("Pause"));
		Assert.True(game.pauseDialogue.activeSelf);
		Assert.True(game.controllerImagesPauseMenu[0].transform.parent.gameObject.activeSelf);
		Assert.Equal(new[] { true, false }, Shown(game.controllerImagesPauseMenu).Take(2));
		Assert.Equal(new[] { false, true, false }, Shown(game.rccControlsPauseMenu));
		Assert.Equal(new[] { true, false }, Shown(game.soundSettingPauseMenu));
		// Pausing hides every control and the first controller panel, and it mutes the listener.
		Assert.All(game.controls, c => Assert.False(c.activeSelf));
		Assert.False(game.controllerPanels[0].activeSelf);
		Assert.Equal(0f, AudioListener.volume);

		// Element 2 resumes play. All of the ten controls come back except the engine button.
		game.pauseElements(2);
		Assert.Equal(GameControllerScript.GameState.isGamePlay, State(level));
		Assert.False(game.pauseDialogue.activeSelf);
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i != game.engineButton), Shown(game.controls));
		Assert.True(game.controllerPanels[0].activeSelf);
		Assert.False(game.controllerImagesPauseMenu[0].transform.parent.gameObject.activeSelf);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(hud.activeSelf);
	}

	[Fact]
	public void PauseWhileWaitingForTheEngineOnlyCallsAnalytics()
	{
		StoryLevel level = Level();
		GameObject hud = Object.FindObjectOfType<bl_HudManager>().gameObject;
		level.game.selectControls(1);
		// Pausing before the engine starts only logs the analytics line. The HUD, controls, Pause
		// key and state stay unchanged.
		level.game.pauseGame();
		Assert.Contains("Analytics: interstitial ad called, Pause", Host.Log);
		Assert.True(hud.activeSelf);
		Assert.False(level.game.pauseDialogue.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Pause"));
		Assert.All(level.game.controls, c => Assert.True(c.activeSelf));
		Assert.Equal(GameControllerScript.GameState.isWaitForStart, State(level));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(5)]   // the mixer drives without the car controller
	public void PauseSoundButtonTogglesAndSteeringButtonCyclesTheModes(int first)
	{
		StoryLevel level = Level(3, new[] { first, 1 });
		GameControllerScript game = level.game;
		RCC_Settings settings = level.cars[0].RCCSettingsInstance;
		// Slot 5 skips the control choice and engine start, yet the pause menu behaves the same
		// way.
		if (first != 5)
		{
			game.selectControls(0);
			game.toggleEngine();
		}
		game.pauseGame();

		// Element 3 flips Sound, first to 1 and then back to 0, and the two sound icons follow it.
		game.pauseElements(3);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(new[] { true, false }, Shown(game.soundSettingPauseMenu));
		game.pauseElements(3);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(new[] { false, true }, Shown(game.soundSettingPauseMenu));

		// Element 4 cycles the steering mode from 0 through 1 and 2 back to 0. The wheel flag is
		// set only in mode 1, and the accelerometer flag only in mode 2.
		foreach (int mode in new[] { 1, 2, 0 })
		{
			game.pauseElements(4);
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == mode), Shown(game.rccControlsPauseMenu));
			Assert.Equal(mode == 1, settings.useSteeringWheelForSteering);
			Assert.Equal(mode == 2, settings.useAccelerometerForSteering);
		}
	}

	// 6. Free roam

	[Fact]
	public void FreeRoamFirstPickSetsTheVehicleUpAndALaterPickHandsOver()
	{
		// Scene 20 in free-roam with three slots opens on the vehicle selection panel, with no
		// loading screen.
		StoryLevel level = Level(20, new[] { 0, 1, 2 }, true);
		GameControllerScript game = level.game;
		Assert.True(game.vehicleSelectionPanel.activeSelf);
		Assert.False(game.loadingScreen.activeSelf);

		// The first pick sets vehicle 1 up directly, because there is no earlier vehicle to park.
		game.freeRoamPlayerSelection(1);
		Assert.Equal("Player", level.vehicles[1].tag);
		Assert.False(level.vehicles[1].GetComponent<Rigidbody>().isKinematic);
		Assert.True(game.controllersScripts[1].activeSelf);
		Assert.True(level.cars[1].enabled);
		Assert.True(game.cameraObj.activeSelf);
		Assert.Equal(level.vehicles[1].transform, level.rccCamera.playerCar);
		Assert.False(game.vehicleSelectionPanel.activeSelf);
		game.selectControls(1);
		game.toggleEngine();
		Host.Run(1.1f);
		Assert.True(level.cars[1].engineRunning);
		Assert.True(game.controllerPanels[1].activeSelf);

		// A later pick parks vehicle 1, kinematic and out of control. It hands the Player tag,
		// panels, scripts and camera to vehicle 0, whose engine starts without another toggle.
		game.freeRoamPlayerSelection(0);
		Assert.Equal("Untagged", level.vehicles[1].tag);
		Assert.True(level.vehicles[1].GetComponent<Rigidbody>().isKinematic);
		Assert.False(level.cars[1].enabled || level.cars[1].canControl);
		Assert.Equal("Player", level.vehicles[0].tag);
		Assert.False(level.vehicles[0].GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(new[] { true, false, false }, Shown(game.controllerPanels));
		Assert.Equal(new[] { true, false, false }, Shown(game.controllersScripts));
		Assert.Equal(level.vehicles[0].transform, level.rccCamera.playerCar);
		Host.Run(1.1f);
		Assert.True(level.cars[0].engineRunning);
	}

	[Fact]
	public void FreeRoamWheelbarrowUsesTheFollowCamera()
	{
		StoryLevel level = Level(20, new[] { 0, 1, 2 }, true);
		// Slot 2 gets the follow camera with the same distance and height as a story hand-over.
		// Picking slot 0 afterwards brings the camera button back.
		level.game.freeRoamPlayerSelection(2);
		SmoothFollow follow = level.game.mixerAndWheelBarrowCamera.GetComponent<SmoothFollow>();
		Assert.False(level.game.cameraObj.activeSelf);
		Assert.False(level.game.cameraButton.activeSelf);
		Assert.True(level.game.mixerAndWheelBarrowCamera.activeSelf && follow.enabled);
		Assert.Equal((2.2f, 1.25f), (follow.distance, follow.height));

		level.game.freeRoamPlayerSelection(0);
		Assert.True(level.game.cameraButton.activeSelf);
	}
}
