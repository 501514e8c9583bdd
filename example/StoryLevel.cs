/*
 * Build makes every GameObject through Make, directly or through Add and Many. It fills the
 * controller's fields with those objects and keeps the vehicles, car controllers, lights, targets,
 * parkings, camera and notice text on the returned StoryLevel, so a caller can reach what the
 * controller uses. Vehicle-sized arrays follow the vehicle count and task-sized ones follow
 * taskinfo.Length, and one index means one vehicle or task across them. Tasks are made last to
 * first so each parking can link to the next task's target. Build runs no frames: Start and later
 * messages reach the scripts only once Host.Frame runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds one story level as its scene would hold it: the game controller with its UI, two
/// vehicles (controller indexes 0 and 1, or one for each index up to the highest in
/// controllersNumbers) and a parking objective for each task. It only creates
/// objects and sets fields; the scripts do the rest once frames run.
/// </summary>
public class StoryLevel
{
	/// <summary>
	/// The least number of vehicles built. Build makes Max(Vehicles, highest controller number +
	/// 1), so controllersNumbers {0, 5} gives six vehicles, indexes 0 to 5, and the default {0, 1}
	/// gives two.
	/// </summary>
	public const int Vehicles = 2;

	public GameControllerScript game;
	/// <summary>
	/// Indexed by vehicle number; cars and lights hold that vehicle's components at the same index.
	/// </summary>
	public GameObject[] vehicles;
	public RCC_CarControllerV3[] cars;
	public LightController[] lights;
	/// <summary>
	/// Indexed by task, like parkings. Each parking trigger is a child of the target at the same
	/// index, so an inactive target keeps its trigger inactive too.
	/// </summary>
	public GameObject[] targets;
	public parkingDestination[] parkings;
	public RCC_Camera rccCamera;
	public Text notice;

	/// <summary>
	/// Parents before setting the active flag, with worldPositionStays false, so a new child keeps
	/// its default local position, rotation and scale under the parent.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component =>
		Make(name, parent, active).AddComponent<T>();

	/// <summary>
	/// Unlike Make, this defaults to inactive; names run from "name 0" to "name count-1".
	/// </summary>
	static GameObject[] Many(string name, int count, Transform parent, bool active = false) =>
		Enumerable.Range(0, count).Select(i => Make(name + " " + i, parent, active)).ToArray();

	/// <summary>The controller's object is built inactive and woken last, as a loaded scene is. Only
	/// the first task's vehicle is active and free; a free-roam scene holds every vehicle active,
	/// parked and kinematic until picked.</summary>
	public static StoryLevel Build(string[] taskinfo = null, int[] controllersNumbers = null, bool freeRoam = false)
	{
		taskinfo ??= new[] { "Park the bulldozer", "Park the excavator" };
		controllersNumbers ??= Enumerable.Range(0, Vehicles).ToArray();
		// Max throws on an empty controllersNumbers, and controllersNumbers[0] below picks the
		// first task's vehicle, so the array needs at least one entry.
		int vehicles = Mathf.Max(Vehicles, controllersNumbers.Max() + 1);
		StoryLevel level = new StoryLevel();
		// Left inactive until the end so the controller's scripts do not wake before every field
		// below is set.
		GameObject root = Make("GameController", null, false);
		root.tag = "GameController";
		GameControllerScript game = level.game = root.AddComponent<GameControllerScript>();
		Transform canvas = Make("Canvas", root.transform).transform;

		// Ten active controls; only 6 and 8 are given more below.
		game.controls = Many("Control", 10, canvas, true);
		game.engineButton = 6;
		game.controls[game.engineButton].name = "Engine ON/OFF";
		Transform infoButton = game.controls[8].transform;
		Make("Button", infoButton).AddComponent<Button>();
		Make("Label", infoButton);
		Make("Frame", infoButton);
		Add<Image>("Icon", infoButton);

		// Four elements start inactive. Element 1 then gets the Text kept as notice, and 1 and 3
		// are switched on, leaving 0 and 2 off.
		game.objectiveElements = Many("Objective element", 4, canvas, false);
		Make("Notice panel", game.objectiveElements[0].transform, false);
		level.notice = game.objectiveElements[1].AddComponent<Text>();
		game.objectiveElements[1].SetActive(true);
		game.objectiveElements[3].SetActive(true);

		game.pauseDialogue = Make("Pause dialogue", canvas, false);
		game.controlDialogue = Make("Control dialogue", canvas, false);
		game.levelClearDialogue = Make("Level clear dialogue", canvas, false);
		game.gameOverDialogue = Make("Game over dialogue", canvas, false);
		game.pauseScore = Add<Text>("Pause score", canvas);
		game.levelClearScore = Add<Text>("Level clear score", canvas);
		game.gameOverScore = Add<Text>("Game over score", canvas);
		game.vehicleSpeedText = Add<Text>("Speed", canvas);
		game.cameraNameText = Make("Camera name", canvas, false);
		game.fadeInOutImage = Make("Fade", canvas, false);
		// Shown from the start except in free roam; its bar starts empty at fillAmount 0.
		game.loadingScreen = Make("Loading screen", canvas, !freeRoam);
		game.loadingImage = Add<Image>("Loading bar", game.loadingScreen.transform);
		game.loadingImage.fillAmount = 0;
		game.loadingInfoPanel = Make("Loading info", game.loadingScreen.transform);
		game.loadingPlayButton = Make("Loading play", game.loadingScreen.transform, false);

		game.soundSettingPauseMenu = Many("Sound icon", 2, game.pauseDialogue.transform);
		game.rccControlsPauseMenu = Many("Steering icon", 3, game.pauseDialogue.transform);
		Transform images = Make("Controller images", game.pauseDialogue.transform, false).transform;
		game.controllerImagesPauseMenu = Many("Controller image", 9, images);

		Transform panels = Make("Controller panels", canvas).transform;
		// One controller panel and one summary panel per vehicle, so their indexes line up with
		// controllers.
		game.controllerPanels = Many("Controller panel", vehicles, panels);
		game.summaryPanels = Many("Summary panel", vehicles, canvas);
		game.controllersNumbers = controllersNumbers;
		game.isFreeRoam = freeRoam;
		game.taskinfo = taskinfo;

		game.infoPanel = Make("Info panel", canvas, false);
		game.infoPanel.AddComponent<DOTweenAnimation>();
		game.infoPanelObjects = new GameControllerScript.info
		{
			tasks = Many("Task row", taskinfo.Length, game.infoPanel.transform),
			gameIncompleteImages = new GameObject[taskinfo.Length],
			infoText = new Text[taskinfo.Length],
			skipTaskButton = new GameObject[taskinfo.Length],
		};
		// Each task row gets a Status child holding an Incomplete object, a Text, and a Skip
		// object left inactive. The row's index is the task's index in every infoPanelObjects
		// array.
		for (int i = 0; i < taskinfo.Length; i++)
		{
			Transform row = game.infoPanelObjects.tasks[i].transform;
			game.infoPanelObjects.gameIncompleteImages[i] = Make("Incomplete", Make("Status", row).transform);
			game.infoPanelObjects.infoText[i] = Add<Text>("Text", row);
			game.infoPanelObjects.skipTaskButton[i] = Make("Skip", row, false);
		}

		// Made at the root rather than under the controller, so activating the controller does not
		// wake it; the camera and its orbit child start inactive.
		game.cameraObj = Make("RCC Camera", null, false);
		level.rccCamera = game.cameraObj.AddComponent<RCC_Camera>();
		level.rccCamera.orbitCamera = Make("Orbit camera", game.cameraObj.transform, false);
		game.mixerAndWheelBarrowCamera = Make("Follow camera", null, false);
		game.mixerAndWheelBarrowCamera.AddComponent<SmoothFollow>();
		game.mixerCameraTransform = Make("Mixer camera spot");
		game.cameraButton = Make("Camera button", canvas);
		game.mixerSteeringWheel = Make("Mixer steering wheel", canvas, false);
		game.vehicleSelectionPanel = Make("Vehicle selection", canvas, false);

		game.starsLevelClearCanvas = Make("Stars", game.levelClearDialogue.transform).transform;
		// Three inactive stars. Program counts the active ones, so a level starts at zero stars.
		Many("Star", 3, game.starsLevelClearCanvas);

		level.vehicles = new GameObject[vehicles];
		level.cars = new RCC_CarControllerV3[vehicles];
		level.lights = new LightController[vehicles];
		// The same array as level.vehicles, not a copy, so the loop below fills both.
		game.controllers = level.vehicles;
		game.controllersScripts = new GameObject[vehicles];
		for (int i = 0; i < vehicles; i++)
		{
			// With the default {0, 1}, vehicle 0 is active and non-kinematic, and vehicle 1 is
			// inactive and kinematic; free roam makes both active and kinematic.
			bool first = i == controllersNumbers[0];
			GameObject vehicle = level.vehicles[i] = Make("Vehicle " + i, null, first || freeRoam);
			// Ten units apart along x: vehicle 3 stands at (30, 0, 0).
			vehicle.transform.position = new Vector3(i * 10, 0, 0);
			vehicle.AddComponent<BoxCollider>();
			vehicle.AddComponent<Rigidbody>().isKinematic = !first || freeRoam;
			level.cars[i] = vehicle.AddComponent<RCC_CarControllerV3>();
			level.cars[i].enabled = false;
			level.cars[i].COM = Make("COM", vehicle.transform).transform;
			LightController lights = level.lights[i] = vehicle.AddComponent<LightController>();
			lights.leftIndicator = Make("Left indicator", vehicle.transform, false);
			lights.rightIndicator = Make("Right indicator", vehicle.transform, false);
			lights.frontLights = Make("Front lights", vehicle.transform, false);
			lights.reverseSound = Add<AudioSource>("Reverse sound", vehicle.transform);
			lights.brakeSound = Add<AudioSource>("Brake sound", vehicle.transform);
			lights.wiperSound = Add<AudioSource>("Wiper sound", vehicle.transform);
			lights.hornSound = Add<AudioSource>("Horn sound", vehicle.transform);
			lights.radioChatter = Add<AudioSource>("Radio chatter", vehicle.transform);
			lights.parkSound = Add<AudioSource>("Park sound", vehicle.transform);
			// The mixer (5) is driven by its drum script, switched on and off by the controller, so
			// its object stays active.
			game.controllersScripts[i] = Make("Vehicle scripts " + i, null, i == 5);
			if (i == 5) game.controllersScripts[i].AddComponent<mixerControllerScript>().enabled = false;
		}

		level.targets = new GameObject[taskinfo.Length];
		level.parkings = new parkingDestination[taskinfo.Length];
		// Built last to first so that level.targets[i + 1] already exists when task i stores it as
		// nextObjective; the last task gets null.
		for (int i = taskinfo.Length - 1; i >= 0; i--)
		{
			// Only the first task's target is active; targets stand 10 apart along x at z = 50.
			GameObject target = level.targets[i] = Make("Task target " + i, null, i == 0);
			target.transform.position = new Vector3(i * 10, 0, 50);
			GameObject trigger = Make("Parking", target.transform);
			trigger.AddComponent<BoxCollider>().isTrigger = true;
			parkingDestination parking = level.parkings[i] = trigger.AddComponent<parkingDestination>();
			parking.specifiedTime = 2;
			parking.desiredTag = "Player";
			parking.gameManagerScript = game;
			parking.infoPanelImageNumber = i;
			parking.isInfoPanelToPopedup = true;
			// Each parking bar sits on the canvas, inactive, with its fill as a child.
			parking.parkingBase = Add<Image>("Parking bar", canvas, false);
			parking.parkingToFill = Add<Image>("Parking fill", parking.parkingBase.transform);
			parking.nextObjective = i + 1 < taskinfo.Length ? level.targets[i + 1] : null;
		}

		// Each task's skip button carries its skip: the task's objective off and the next one on, the
		// vehicle handed over and the skipped one set down at its target, the task's info image hidden.
		Make("HUD").AddComponent<bl_HudManager>();
		Make("Ads").AddComponent<AdsManager>();
		// One inactive blocking panel shared by every skip button.
		GameObject skipPanel = Make("Skip blocking panel", canvas, false);
		for (int i = 0; i < taskinfo.Length; i++)
		{
			taskSkipController skip = game.infoPanelObjects.skipTaskButton[i].AddComponent<taskSkipController>();
			skip.gameManager = game;
			skip.panel = skipPanel;
			skip.willObjectiveObjectBeChanged = skip.willVehicleBeChanged = skip.willObjectsBeDeactivated = true;
			skip.objectiveObjectToBeDeactivated = new[] { level.targets[i] };
			// For the last task this array holds a single null.
			skip.objectiveObjectToBeActivated = new[] { i + 1 < taskinfo.Length ? level.targets[i + 1] : null };
			skip.objectsToBeDeactivated = new[] { level.parkings[i].parkingBase.gameObject };
			skip.willVehiclePositionBeChanged = skip.isToActivateIsKinimatics = true;
			// The index is capped at Vehicles - 1 rather than the built count, so every task past
			// the second uses vehicle 1. With three tasks, task 2 sets vehicle 1 down at target 2.
			skip.vehiclesWhosePositionToBeChanged = new[] { level.vehicles[System.Math.Min(i, Vehicles - 1)].transform };
			skip.vehiclesWhosePositionToBeChangedWith = new[] { level.targets[i].transform };
			skip.willInfoPanelBeUpdated = true;
			skip.infoNumber = i;
		}

		// Activation comes after every field is set, so the controller's scripts wake with a
		// complete scene.
		root.SetActive(true);
		return level;
	}
}
