using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>
/// A story level's GameControllerScript with only the fields its start, the vehicle hand-over and the
/// info panel read; controllers[i] are vehicles with a body and a car controller, played in `order`.
/// </summary>
internal static class Level
{
	static GameObject[] Many(string name, int n, Transform parent = null) =>
		Enumerable.Range(0, n).Select(i => { GameObject g = new GameObject(name + i); g.transform.SetParent(parent, false); return g; }).ToArray();

	public static GameControllerScript Build(params int[] order)
	{
		GameControllerScript gc = new GameObject("GameController").AddComponent<GameControllerScript>();
		int n = order.Max() + 1;
		gc.controllersNumbers = order;
		gc.controllers = Many("vehicle", n);
		foreach (GameObject v in gc.controllers) { v.AddComponent<Rigidbody>(); v.AddComponent<RCC_CarControllerV3>(); }
		gc.controllersScripts = Many("scripts", n);
		gc.controllerPanels = Many("panel", n);
		gc.summaryPanels = Many("summary", n);
		gc.controls = Many("control", 10);
		GameObject[] infoButton = Many("infoButton", 4, gc.controls[8].transform);
		infoButton[0].AddComponent<Button>();
		infoButton[3].AddComponent<Image>();
		gc.objectiveElements = new GameObject[4];
		gc.cameraButton = new GameObject("cameraButton");
		gc.cameraNameText = new GameObject("cameraName");
		gc.cameraObj = new GameObject("camera");
		gc.cameraObj.AddComponent<RCC_Camera>();
		gc.mixerAndWheelBarrowCamera = new GameObject("followCamera");
		gc.mixerAndWheelBarrowCamera.AddComponent<SmoothFollow>();
		gc.mixerCameraTransform = new GameObject("mixerCameraPoint");
		gc.mixerSteeringWheel = new GameObject("mixerWheel");
		gc.mixerSteeringWheel.AddComponent<Rigidbody>();
		gc.fadeInOutImage = new GameObject("fade");
		gc.controlDialogue = new GameObject("controlDialogue");
		gc.loadingScreen = new GameObject("loading");
		gc.vehicleSpeedText = new GameObject("speed").AddComponent<Text>();
		gc.infoPanel = new GameObject("infoPanel");
		gc.infoPanel.AddComponent<DOTweenAnimation>();
		gc.taskinfo = new[] { "first task", "second task" };
		GameObject[] tasks = Many("task", 2, gc.infoPanel.transform);
		foreach (GameObject t in tasks) Many("marker", 1, Many("row", 1, t.transform)[0].transform)[0].SetActive(t == tasks[0]);
		gc.infoPanelObjects = new GameControllerScript.info
		{
			tasks = tasks,
			gameIncompleteImages = Many("incomplete", 2),
			infoText = Many("text", 2).Select(g => g.AddComponent<Text>()).ToArray(),
			skipTaskButton = Many("skip", 2),
		};
		return gc;
	}

	/// <summary>The first task is shown done and the panel played back for the completed objective.</summary>
	public static bool InfoPanelUpdated(GameControllerScript gc) =>
		!gc.infoPanelObjects.gameIncompleteImages[0].activeSelf && gc.infoPanel.GetComponent<DOTweenAnimation>().isBackwards;

	/// <summary>The level's functionality object, with the objective it ends and the one it shows.</summary>
	public static vehiclesFuntionalityControllerScript Functionality(out GameObject next, out GameObject current)
	{
		vehiclesFuntionalityControllerScript vf = new GameObject("functionality").AddComponent<vehiclesFuntionalityControllerScript>();
		vf.wheelBarrowFunctionalityObjects = new vehiclesFuntionalityControllerScript.wheelBarrowFunctionality();
		vf.dumperTruckFuntionalityObjects = new vehiclesFuntionalityControllerScript.dumperTruckFuntionality();
		vf.excavatorFunctionalityObjects = new vehiclesFuntionalityControllerScript.excavatorFunctionality();
		next = new GameObject("nextObjective");
		next.SetActive(false);
		current = new GameObject("objective");
		current.AddComponent<bl_MiniMapItem>();
		vf.toActivateObjective = new[] { next };
		vf.toDeactivateObjective = new[] { current };
		return vf;
	}
}

public class TaskEventTests : SceneTest
{
	readonly GameControllerScript gc;
	readonly vehiclesFuntionalityControllerScript vf;
	readonly GameObject next, current;
	int raised;

	public TaskEventTests()
	{
		gc = Level.Build(0);
		vf = Level.Functionality(out next, out current);
	}

	GameEvent Listened()
	{
		GameEvent e = ScriptableObject.CreateInstance<GameEvent>();
		e.RegisterListener(() => raised++);
		return e;
	}

	[Theory]
	[InlineData("Excavator", 1)]
	[InlineData("Crane", 0)]
	public void TaskCompletedSwitchesObjectivesUpdatesThePanelAndRaisesOnlyTheExcavatorDrop(string type, int drops)
	{
		vf.ExcavatorDropEvent = Listened();
		Host.Frame();

		vf.taskCompleted(type);

		Assert.True(next.activeSelf);
		Assert.False(current.activeSelf);
		Assert.True(Level.InfoPanelUpdated(gc));
		Assert.Equal(drops, raised);
	}

	[Theory]
	[InlineData(2, 1)]
	[InlineData(2, 0)]
	[InlineData(6, 0)]
	public void AreaEventsRaiseOnlyWhenAssigned(int vehicle, int entered)
	{
		vf.wheelBarrowFunctionalityObjects.wheelBarrowMakeEmptyButton = new GameObject("empty");
		vf.dumperTruckFuntionalityObjects.dumperTruckControllerButtons = new[] { new GameObject("up"), new GameObject("down") };
		Host.Frame();
		int[] values = { vehicle, entered };

		vf.vehicleInExpectedArea(values);
		GameEvent e = Listened();
		if (vehicle == 6) vf.dumperTruckDropEvent = e;
		else if (entered == 1) vf.WheelBarrowPickupEvent = e;
		else vf.WheelBarrowDropEvent = e;
		vf.vehicleInExpectedArea(values);

		Assert.Equal(1, raised);
	}
}
