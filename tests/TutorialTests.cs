/*
 * Tests the tutorial controller, which picks a vehicle from a list and shows that vehicle's panel
 * of step buttons. Build lays out the scene and hands every object to the controller, and the
 * helpers read a panel's children in order. Tests pick a vehicle with controllerSelection, press
 * and release its controls, and go back with activateControllerPanel. They then check which steps
 * are shown and highlighted, which camera, orbit limits and car controls are active, and the
 * timing of the swipe and zoom hints. The last test checks that mainMenu stops the tutorial
 * reacting to the bulldozer and loads level 0.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : VehicleTest
{
	tutorialController tutorial;
	GameObject list, rccPanel, normalCam, mixerView, mixerCam, orbitRig, swipe, zoom;
	/// <summary>
	/// The index is the vehicle number the tests use: 0 bulldozer, 1 excavator, 2 wheelbarrow, 3
	/// crane, 4 forklift, 5 mixer, 6 dump truck.
	/// </summary>
	readonly GameObject[] vehicles = new GameObject[7], panels = new GameObject[7];
	bl_CameraOrbit orbit;
	RCC_MobileButtons mobile;
	bullDozerController dozer;

	/// <summary>
	/// Hidden objects start inactive so a test can see the tutorial turn them on.
	/// </summary>
	static GameObject Hidden(string name, Transform parent = null) { GameObject g = Make(name, parent); g.SetActive(false); return g; }

	// The tutorial scene: vehicle list, RCC canvas, orbit rig, follow camera with the mixer view two levels
	// down, seven hidden vehicles (the mixer, 5, without a car controller) and their panels: the buttons,
	// two more children and the summary last. The bulldozer carries its controller.
	void Build(int buttons = 4)
	{
		mobile = Make("RCC Canvas").AddComponent<RCC_MobileButtons>();
		list = Make("Controller List");
		// The list gets nine entries, two more than there are vehicles.
		for (int i = 0; i < vehicles.Length + 2; i++) Make("Entry " + i, list.transform);
		rccPanel = Hidden("RCC Buttons");
		orbitRig = Make("Orbit Rig");
		orbit = Make("Orbit Camera", orbitRig.transform).AddComponent<bl_CameraOrbit>();
		normalCam = Make("Camera");
		normalCam.AddComponent<UnityStandardAssets.Utility.SmoothFollow>();
		mixerView = Hidden("Mixer View", Make("Holder", normalCam.transform).transform);
		mixerCam = Make("Mixer Camera");
		// The mixer camera gets a non-default position and rotation so the mixer test can see the
		// follow camera take exactly this pose.
		mixerCam.transform.position = new Vector3(1, 2, 3);
		mixerCam.transform.eulerAngles = new Vector3(10, 20, 0);
		swipe = Hidden("Swipe"); zoom = Hidden("Zoom");
		for (int v = 0; v < vehicles.Length; v++)
		{
			vehicles[v] = Hidden("Vehicle " + v);
			if (v != 5) vehicles[v].AddComponent<RCC_CarControllerV3>();
			panels[v] = Hidden("Panel " + v);
			// With the default of four buttons each panel has seven children: indexes 0 to 3 are
			// steps, 4 and 5 the other children, and 6 the summary that Summary reads.
			for (int b = 0; b < buttons + 3; b++) Make("Child " + b, panels[v].transform).AddComponent<Image>();
		}
		dozer = vehicles[0].AddComponent<bullDozerController>();
		dozer.player = vehicles[0];
		dozer.toBeChangeWith = new Material();
		dozer.bullDozerArm = Part("Arm", vehicles[0].transform);
		dozer.bullDozerCup = Part("Cup", vehicles[0].transform);

		tutorial = Make("Tutorial").AddComponent<tutorialController>();
		tutorial.rccCanvas = mobile.gameObject;
		tutorial.controllerListPanel = list;
		tutorial.rccControllerButtonPanel = rccPanel;
		tutorial.controllers = vehicles;
		tutorial.controllerPanel = panels;
		tutorial.normalCamera = normalCam;
		tutorial.mixerCameraTransform = mixerCam;
		tutorial.swipeInstruction = swipe;
		tutorial.zoomInstruction = zoom;
	}

	/// <summary>
	/// Enumerating a Transform yields its direct children in sibling order, so index 0 is the first
	/// step button.
	/// </summary>
	Transform[] Children(int panel) => panels[panel].transform.Cast<Transform>().ToArray();
	bool[] Shown(int panel, int count) => Children(panel).Take(count).Select(t => t.gameObject.activeSelf).ToArray();
	Image Button(int panel, int index) => Children(panel)[index].GetComponent<Image>();
	bool Summary(int panel) => Children(panel).Last().gameObject.activeSelf;

	/// <summary>
	/// Use presses a bulldozer button, keeps it held for one frame, then releases it; the tests
	/// count these releases as steps.
	/// </summary>
	void Use(int button) { dozer.startRotating(button); Host.Frame(); dozer.stopRotating(); }

	[Fact]
	public void ChoosingTheBulldozerShowsItsFirstStepDrivesItAndOrbitsIt()
	{
		Build();
		// Both steering options are switched on first so the test can see choosing the bulldozer
		// switch them off.
		RCC_Settings.Instance.useAccelerometerForSteering = RCC_Settings.Instance.useSteeringWheelForSteering = true;

		tutorial.controllerSelection(0);

		Assert.Equal(new[] { true, false, false, false }, Shown(0, 4));
		Assert.Equal(Color.cyan, Button(0, 0).color);
		Assert.Equal(Vector3.one * 1.2f, Button(0, 0).transform.localScale);
		Assert.False(list.activeSelf || rccPanel.activeSelf || normalCam.activeSelf);
		Assert.True(vehicles[0].activeSelf && panels[0].activeSelf && orbitRig.activeSelf);
		RCC_CarControllerV3 car = vehicles[0].GetComponent<RCC_CarControllerV3>();
		Assert.Same(car, Assert.Single(mobile.carControllers));
		Assert.False(RCC_Settings.Instance.useAccelerometerForSteering || RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.Same(vehicles[0].transform, orbit.Target);
		Assert.Equal(new Vector2(13, 24), orbit.DistanceClamp);
		Assert.True(swipe.activeSelf && !zoom.activeSelf);

		// Timeline from selection: the engine runs by 1.1 s, and the swipe hint is still on at 3.9
		// s but off at 4.1 s, when zoom is on. Zoom is still on at 7.9 s and both are off by 8.1
		// s.
		Host.Run(1.1f);
		Assert.True(car.engineRunning);
		Host.Run(2.8f);
		Assert.True(swipe.activeSelf);
		Host.Run(0.2f);
		Assert.True(!swipe.activeSelf && zoom.activeSelf);
		Host.Run(3.8f);
		Assert.True(zoom.activeSelf);
		Host.Run(0.2f);
		Assert.False(swipe.activeSelf || zoom.activeSelf);
	}

	[Fact]
	public void EachNewBulldozerButtonReleasedMovesTheHighlightToTheNextStepUpToTheLast()
	{
		Build();
		tutorial.controllerSelection(0);
		Host.Frame();

		// Pressing button 1 twice reveals only one more step, so repeating a button does not
		// advance.
		Use(1);
		Use(1);
		Assert.Equal(new[] { true, true, false, false }, Shown(0, 4));
		Assert.Equal(new[] { Color.white, Color.cyan }, new[] { Button(0, 0).color, Button(0, 1).color });
		Assert.Equal(new[] { Vector3.one, Vector3.one * 1.2f }, Children(0).Take(2).Select(t => t.localScale));

		// Buttons 2 and 3 reveal steps 3 and 4. Button 4 finds no step past the last, so the
		// highlight stays on index 3 and the earlier buttons return to white.
		Use(2); Use(3); Use(4);
		Assert.Equal(new[] { true, true, true, true }, Shown(0, 4));
		Assert.Equal(Color.cyan, Button(0, 3).color);
		Assert.Equal(Color.white, Button(0, 2).color);
	}

	// A release of the excavator, crane, forklift or dump truck shows one more step, none past the last,
	// and does so again after going back to the list.
	[Theory]
	[InlineData(1, 3)]
	[InlineData(3, 3)]
	[InlineData(4, 3)]
	[InlineData(6, 3)]
	[InlineData(1, 1)]
	[InlineData(3, 1)]
	[InlineData(4, 1)]
	[InlineData(6, 1)]
	public void ReleasingAnotherVehiclesButtonShowsItsNextStep(int vehicle, int buttons)
	{
		Build(buttons);
		GameObject v = vehicles[vehicle];
		// release is the vehicle's button-up handler, and each controller first gets the fields
		// that handler uses. The forklift is lifted before its stop, and for the dump truck
		// rotateUp serves as the release.
		Action release = vehicle switch
		{
			1 => v.AddComponent<excavatorControllerScript>().Also(e => e.toBeChangeWith = new Material()).stopRotating,
			3 => v.AddComponent<craneControllerScript>().Also(c => c.materialToBeChangeWith = new Material()).stopOperating,
			4 => v.AddComponent<forkLiftControllerScript>().Also(f => f.liftForK(1)).stopForkLift,
			_ => v.AddComponent<dumpTruckControllerScript>().Also(d => { d.truckPlatform = Make("Bed", v.transform); d.truckPlatformDoor = Make("Door", v.transform); }).rotateUp,
		};
		tutorial.controllerSelection(vehicle);
		// Take(buttons) trims the expected pattern; with one button only the first step is
		// checked, so release must not show anything past it.
		Assert.Equal(new[] { true, false, false }.Take(buttons), Shown(vehicle, buttons));

		release();
		Assert.Equal(new[] { true, true, false }.Take(buttons), Shown(vehicle, buttons));

		// Going back and choosing the vehicle again restarts its steps at the first, and a release
		// advances them again.
		tutorial.activateControllerPanel();
		tutorial.controllerSelection(vehicle);
		Assert.Equal(new[] { true, false, false }.Take(buttons), Shown(vehicle, buttons));
		release();
		Assert.Equal(new[] { true, true, false }.Take(buttons), Shown(vehicle, buttons));
	}

	[Fact]
	public void WheelbarrowMixerAndDumpTruckEachTakeTheirCameraAndControls()
	{
		Build();
		tutorial.controllerSelection(2);

		// The wheelbarrow panel shows all four steps at once, uses the follow camera instead of
		// the orbit rig and keeps accelerometer steering.
		Assert.Equal(new[] { true, true, true, true }, Shown(2, 4));
		var follow = normalCam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>();
		Assert.True(follow.enabled && normalCam.activeSelf && !orbitRig.activeSelf);
		Assert.Equal((2.36f, 1.26f), (follow.distance, follow.height));
		Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
		Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
		Assert.Same(vehicles[2].GetComponent<RCC_CarControllerV3>(), Assert.Single(mobile.carControllers));

		tutorial.activateControllerPanel();
		// The mixer has no car controller, so the car list stays as the wheelbarrow left it, and
		// the follow camera is disabled but still active.
		tutorial.controllerSelection(5);

		Assert.True(vehicles[5].activeSelf && panels[5].activeSelf && mixerView.activeSelf && normalCam.activeSelf);
		Assert.False(follow.enabled || orbitRig.activeSelf);
		Assert.Equal(mixerCam.transform.position, normalCam.transform.position);
		Assert.Equal(mixerCam.transform.rotation, normalCam.transform.rotation);
		Assert.Same(vehicles[2].GetComponent<RCC_CarControllerV3>(), Assert.Single(mobile.carControllers));

		tutorial.activateControllerPanel();
		Assert.False(mixerView.activeSelf);
		tutorial.controllerSelection(6);

		Assert.True(rccPanel.activeSelf && orbitRig.activeSelf && !normalCam.activeSelf);
		Assert.Equal(new[] { true, false, false, false }, Shown(6, 4));
		// The dump truck's orbit clamp is 10 to 18, against 13 to 24 for the bulldozer.
		Assert.Equal(new Vector2(10, 18), orbit.DistanceClamp);
		tutorial.activateControllerPanel();
		Assert.False(rccPanel.activeSelf);
	}

	[Fact]
	public void BackToTheListHidesTheVehicleRestartsItsStepsAndShowsTheSummaries()
	{
		Build();
		tutorial.controllerSelection(0);
		Host.Frame();
		// Only panel 0's summary is hidden; panel 1's stays shown.
		tutorial.deactivateTutorialSummary(0);
		Assert.False(Summary(0));
		Assert.True(Summary(1));
		Use(1);

		tutorial.activateControllerPanel();

		Assert.True(list.activeSelf);
		Assert.False(vehicles[0].activeSelf || panels[0].activeSelf || rccPanel.activeSelf);
		// Going back shows every panel's summary again, including the one hidden above.
		Assert.All(Enumerable.Range(0, 7), p => Assert.True(Summary(p)));

		tutorial.controllerSelection(0);
		Assert.Equal(new[] { true, false, false, false }, Shown(0, 4));
		Use(1);
		Assert.Equal(new[] { true, true, false, false }, Shown(0, 4));
	}

	[Fact]
	public void MainMenuUnsubscribesTheTutorialAndTheVehiclesAndLoadsTheMenu()
	{
		// The scene is moved to level 21 first, so the final check of level 0 can only pass after
		// mainMenu loads it.
		Application.LoadLevel(21);
		Host.Frame();
		Build();
		tutorial.controllerSelection(0);
		Host.Frame();
		Use(1);
		int raised = 0;
		// count is a separate subscriber to the bulldozer's static button event, and it is removed
		// again before the checks.
		bullDozerController.bullDozerButtonEventHandler count = () => raised++;
		bullDozerController.bullDozerButtonEventPublisher += count;

		tutorial.mainMenu();
		// Two press-and-release pairs follow mainMenu, yet count rises only once and panel 0's
		// third child stays hidden.
		dozer.startRotating(2); dozer.stopRotating();
		tutorial.activateControllerPanel();
		dozer.startRotating(1); dozer.stopRotating();
		bullDozerController.bullDozerButtonEventPublisher -= count;

		Assert.False(Children(0)[2].gameObject.activeSelf);
		Assert.Equal(1, raised);
		Host.Frame();
		Assert.Equal(0, Application.loadedLevel);
		// A destroyed Unity object tests false, so this checks that the bulldozer is gone after
		// the frame in which the load completes.
		Assert.False(dozer);
	}
}

static class TestExtensions
{
	/// <summary>
	/// Also runs act on the value and returns that same value, which lets the vehicle switch set up
	/// a component and still take one of its methods as the release action.
	/// </summary>
	public static T Also<T>(this T value, Action<T> act) { act(value); return value; }
}
