/*
 * Exercises the first task's completion triggers in the level built by StoryLevel: a parking spot,
 * a FinalDestination, a reverse-parking bay and a hand-over marker. It also covers three
 * standalone trigger zones and checkpoints. Play builds the level and lets a callback place the
 * objective before any frame. It then runs 2.5 s, picks controls, starts the engine and runs 1.5 s
 * more, so each level test starts mid-play. Trigger callbacks are sent with SendMessage instead of
 * physics. AssertHandedOver reads the hand-over from the Player tag moving from vehicle 0 to
 * vehicle 1 and from target 1 being shown.
 */
using System;
using CinemaDirector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectiveTests : SceneTest
{
	const GameControllerScript.GameState GamePlay = GameControllerScript.GameState.isGamePlay;
	StoryLevel level;
	GameObject on, off;
	Cutscene cutscene;

	// Builds the story level, lets `place` put an objective in as its scene holds it, and plays to
	// the first task: controls chosen, engine started. `on` starts inactive, `off` active.
	void Play(Action<StoryLevel> place = null)
	{
		level = StoryLevel.Build();
		on = StoryLevel.Make("To activate", null, false);
		off = StoryLevel.Make("To deactivate");
		cutscene = StoryLevel.Make("Cutscene").AddComponent<Cutscene>();
		// This runs before the first frame, so the objective's start-up sees every field the
		// callback set.
		place?.Invoke(level);
		Host.Run(2.5f);
		level.game.selectControls(1);
		level.game.toggleEngine();
		Host.Run(1.5f);
	}

	Collider Body(int vehicle) => level.vehicles[vehicle].GetComponent<Collider>();

	// The player's collider on vehicle 0: a child whose tag stays when the vehicle is handed over.
	static Collider PlayerCollider(StoryLevel l)
	{
		GameObject body = StoryLevel.Make("Player collider", l.vehicles[0].transform);
		body.tag = "playerCollider";
		return body.AddComponent<BoxCollider>();
	}

	// The physics engine's stay callback, once a frame, for that long or until the trigger goes.
	static void Stay(GameObject trigger, Collider body, float seconds)
	{
		// Each pass counts 0.02 s, one frame. The trigger check ends the loop once the trigger is
		// destroyed. The 1e-4 margin stops float drift in the summed steps from adding one extra
		// pass.
		for (float t = 0; t < seconds - 1e-4f && trigger; t += 0.02f) { trigger.SendMessage("OnTriggerStay", body); Host.Frame(); }
	}

	void AssertHandedOver(bool handedOver)
	{
		// Exactly one of the two vehicles carries the Player tag and the other must be Untagged.
		Assert.Equal(handedOver ? "Untagged" : "Player", level.vehicles[0].tag);
		Assert.Equal(handedOver ? "Player" : "Untagged", level.vehicles[1].tag);
		Assert.Equal(handedOver, level.targets[1].activeSelf);
	}

	[Fact]
	public void ParkingCompletesOnceAfterTheWait()
	{
		Collider body = null;
		Play(l =>
		{
			body = PlayerCollider(l);
			parkingDestination p = l.parkings[0];
			p.desiredTag = "playerCollider";
			p.isExtraObjectsToActivate = p.isExtraObjectsToDeactivate = p.isCutsceneRequired = p.isAdsToBeUsed = true;
			p.extraObjectsToActivate = new[] { on };
			p.extraObjectsToDeactivate = new[] { off };
			p.truckLoadingCutscene = cutscene;
			p.gameObject.AddComponent<bl_Hud>();
		});
		parkingDestination parking = level.parkings[0];
		GameObject trigger = parking.gameObject;
		bl_Hud hud = trigger.GetComponent<bl_Hud>();
		// Entering with the player collider shows the parking base at once, before any frame runs.
		trigger.SendMessage("OnTriggerEnter", body);
		Assert.True(parking.parkingBase.gameObject.activeSelf);
		float start = Time.time;
		// Stays once a frame until vehicle 0 loses the Player tag. The 5 s cap makes a parking
		// that never completes fail the range check below instead of looping forever.
		while (level.vehicles[0].CompareTag("Player") && Time.time - start < 5) { Host.Frame(); trigger.SendMessage("OnTriggerStay", body); }
		// The hand-over must come between 2 s and 2.05 s after the entry.
		Assert.InRange(Time.time - start, 2f, 2.05f);
		trigger.SendMessage("OnTriggerStay", body);   // once more before the destroy takes effect
		Host.Frame();

		AssertHandedOver(true);
		Assert.Equal(GamePlay, level.game.currentState);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.False(level.game.infoPanelObjects.gameIncompleteImages[0].activeSelf);
		// Several tests take the info panel's DOTween animation playing backwards as the sign that
		// the panel popped.
		Assert.True(level.game.infoPanel.GetComponent<DOTweenAnimation>().isBackwards);
		Assert.True(cutscene.IsPlaying);
		Assert.True(hud.isHidden);
		Assert.False(level.targets[0]);
		Assert.False(parking.parkingBase.gameObject.activeSelf);
		// isAdsToBeUsed was set here, so one interstitial is expected; the next test, without it,
		// expects none.
		Assert.Equal(1, FGLEnhance.InterstitialsShown);
	}

	[Fact]
	public void LeavingTheParkingResetsTheWaitAndDisarmsItUntilTheNextEntry()
	{
		Play();
		GameObject trigger = level.parkings[0].gameObject;
		trigger.SendMessage("OnTriggerEnter", Body(0));
		Stay(trigger, Body(0), 1.5f);
		// Exiting after 1.5 s hides the base. The 3 s of stays that follow hand nothing over until
		// a new entry. After re-entry 1.5 s is still short and 2.5 s completes, so the stay before
		// the exit was not kept.
		trigger.SendMessage("OnTriggerExit", Body(0));
		Assert.False(level.parkings[0].parkingBase.gameObject.activeSelf);
		Stay(trigger, Body(0), 3);
		AssertHandedOver(false);
		trigger.SendMessage("OnTriggerEnter", Body(0));
		Stay(trigger, Body(0), 1.5f);
		AssertHandedOver(false);
		Stay(trigger, Body(0), 1);
		AssertHandedOver(true);
		Assert.Equal(0, FGLEnhance.InterstitialsShown);
	}

	// A FinalDestination for the first task, 30 ahead, with the second task's target next.
	FinalDestination Final(StoryLevel l)
	{
		// The target sits 30 ahead on z and the trigger is its child, so the trigger goes when the
		// target is destroyed.
		GameObject target = StoryLevel.Make("Final target");
		target.transform.position = new Vector3(0, 0, 30);
		GameObject trigger = StoryLevel.Make("Final destination", target.transform);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		// Both map items start disabled. The test expects this one enabled after start, and
		// parking 1's enabled only on completion.
		trigger.AddComponent<bl_MiniMapItem>().enabled = false;
		l.parkings[1].gameObject.AddComponent<bl_MiniMapItem>().enabled = false;
		FinalDestination f = trigger.AddComponent<FinalDestination>();
		f.desiredTag = "Player";
		f.gameManagerScript = l.game;
		f.MidPoint = StoryLevel.Make("Mid point", trigger.transform).transform;
		f.parkingEmpty = StoryLevel.Make("Parking bar", null, false).AddComponent<Image>();
		f.parkingFill = StoryLevel.Make("Parking fill", f.parkingEmpty.transform).AddComponent<Image>();
		f.fill_value = 1;
		f.collidersToBeDetected = 1;
		f.nextObjective = l.targets[1];
		f.isExtraObjectsToActivate = f.isExtraObjectsToDeactivate = f.isCutsceneRequired = true;
		f.extraObjectsToActivate = new[] { on };
		f.extraObjectsToDeactivate = new[] { off };
		f.truckLoadingCutscene = cutscene;
		return f;
	}

	// Puts the car that far short of the midpoint.
	void Place(FinalDestination f, float distance) =>
		level.vehicles[0].transform.position = f.MidPoint.position - new Vector3(0, 0, distance);

	[Fact]
	public void FinalDestinationFillsTheBarAndCompletesOnceTheCarStandsAtTheMidpoint()
	{
		FinalDestination f = null;
		Play(l => f = Final(l));
		GameObject target = f.transform.parent.gameObject;
		bl_MiniMapItem item = f.GetComponent<bl_MiniMapItem>();
		Assert.True(item.enabled);
		// At 10 short of the midpoint the bar shows but stays empty. At 2 short it reads 0.8 after
		// 2.9 s, and completion must land between 2.9 s and 3.1 s.
		Place(f, 10);
		f.SendMessage("OnTriggerEnter", Body(0));
		Host.Frame();
		Assert.True(f.parkingEmpty.gameObject.activeSelf);
		Assert.Equal(0, f.parkingFill.fillAmount, 3);
		Place(f, 2);
		Host.Run(2.9f);
		Assert.Equal(0.8f, f.parkingFill.fillAmount, 3);
		AssertHandedOver(false);
		// Completion destroys the target, hides this map item and enables parking 1's item as the
		// next objective.
		Host.Run(0.2f);

		AssertHandedOver(true);
		Assert.False(target);
		Assert.True(item.isHidden);
		Assert.True(level.parkings[1].GetComponent<bl_MiniMapItem>().enabled);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);
		Assert.False(level.game.infoPanelObjects.gameIncompleteImages[0].activeSelf);
		Assert.True(cutscene.IsPlaying);
	}

	[Theory]
	[InlineData(3.5f, 0, 1)]   // short of the midpoint
	[InlineData(1, 3, 1)]      // still moving
	[InlineData(1, 0, 2)]      // one collider of two in
	public void FinalDestinationWaitsForTheCarToStandNearTheMidpointWithEnoughColliders(float distance, float speed, int colliders)
	{
		// Each row breaks one condition: distance, speed or collider count. After 4 s nothing may
		// be handed over. Then the car is stopped 1 short and a second collider enters, and 3.1 s
		// must complete.
		FinalDestination f = null;
		Play(l => f = Final(l));
		f.collidersToBeDetected = colliders;
		Place(f, distance);
		level.cars[0].speed = speed;
		f.SendMessage("OnTriggerEnter", Body(0));
		Host.Run(4);
		AssertHandedOver(false);

		Place(f, 1);
		level.cars[0].speed = 0;
		// The trailer child gives a second Player-tagged collider, which the two-collider row
		// needs to complete.
		GameObject trailer = StoryLevel.Make("Trailer", level.vehicles[0].transform);
		trailer.tag = "Player";
		f.SendMessage("OnTriggerEnter", trailer.AddComponent<BoxCollider>());
		Host.Run(3.1f);
		AssertHandedOver(true);
	}

	[Fact]
	public void LeavingTheFinalDestinationResetsTheWait()
	{
		FinalDestination f = null;
		Play(l => f = Final(l));
		// Placed exactly at the midpoint. A 2 s stay, an exit, and 2 s more after re-entry is
		// still short, so the wait restarts. 3.1 s after re-entry completes.
		Place(f, 0);
		f.SendMessage("OnTriggerEnter", Body(0));
		Host.Run(2);
		f.SendMessage("OnTriggerExit", Body(0));
		Host.Frame();
		// One frame after the exit the parking bar is hidden.
		Assert.False(f.parkingEmpty.gameObject.activeSelf);
		f.SendMessage("OnTriggerEnter", Body(0));
		Host.Run(2);
		AssertHandedOver(false);
		Host.Run(1.1f);
		AssertHandedOver(true);
	}

	// A reverse-parking (or plain) bay facing +z; the cutscene and snap where `cut` is set.
	FinalDestinationhilliBus Bus(StoryLevel l, bool reverse, bool cut)
	{
		GameObject trigger = StoryLevel.Make("Bus parking");
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		FinalDestinationhilliBus bus = trigger.AddComponent<FinalDestinationhilliBus>();
		bus.desiredTag = "Player";
		bus.reverseParking = reverse;
		bus.invoketym = 1;
		bus.gameManagerScript = l.game;
		bus.parkingSign = StoryLevel.Make("Parking sign", null, false);
		bus.upDownCubes = new[] { StoryLevel.Make("Cube") };
		bus.isCutsceneRequired = cut;
		bus.cutscene = cutscene;
		bus.truckFinalPosition = StoryLevel.Make("Truck final").transform;
		bus.truckFinalPosition.position = new Vector3(1, 0, 2);
		bus.truckFinalPosition.rotation = Quaternion.Euler(0, 170, 0);
		return bus;
	}

	[Fact]
	public void ReverseParkingForFiveSecondsClearsTheLevel()
	{
		FinalDestinationhilliBus bus = null;
		Play(l => bus = Bus(l, true, true));
		Transform car = level.vehicles[0].transform;
		car.rotation = Quaternion.Euler(0, 190, 0);
		bus.SendMessage("OnTriggerEnter", Body(0));
		// An accepted entry plays the park sound on vehicle 0's lights once.
		Assert.Equal(1, level.lights[0].parkSound.playCount);
		// By 1.1 s after entry the sign is shown and the cube hidden.
		Host.Run(1.1f);
		Assert.True(bus.parkingSign.activeSelf);
		Assert.False(bus.upDownCubes[0].activeSelf);
		// The cutscene must start between 4.9 s and 5.1 s after the entry, while the game is still
		// in play. Level clear follows within one more second.
		Host.Run(3.8f);
		Assert.False(cutscene.IsPlaying);
		Host.Run(0.2f);
		Assert.True(cutscene.IsPlaying);
		// The car is snapped to the final position and its 170 degree heading.
		Assert.Equal(bus.truckFinalPosition.position, car.position);
		Assert.Equal(170, car.eulerAngles.y, 2);
		Assert.Equal(GamePlay, level.game.currentState);
		Host.Run(1);
		Assert.Equal(GameControllerScript.GameState.isLevelClear, level.game.currentState);
		Assert.False(bus.parkingSign.activeSelf);
	}

	[Theory]
	[InlineData(true, 30, true)]
	[InlineData(true, 60, false)]
	[InlineData(false, 90, true)]
	public void ParkingBayStartsOnlyWhenReversedInWhereReverseParkingIsAsked(bool reverse, float offBack, bool starts)
	{
		FinalDestinationhilliBus bus = null;
		Play(l => bus = Bus(l, reverse, false));
		// The car faces 180 + offBack about y. With reverse parking 30 off still starts and 60
		// does not, while a plain bay starts even at 90.
		level.vehicles[0].transform.rotation = Quaternion.Euler(0, 180 + offBack, 0);
		bus.SendMessage("OnTriggerEnter", Body(0));
		Assert.Equal(starts ? 1 : 0, level.lights[0].parkSound.playCount);
		Host.Run(6.1f);
		Assert.Equal(starts, level.game.currentState == GameControllerScript.GameState.isLevelClear);
		// No cutscene was asked for, so no snap happens and the car stays at the origin.
		Assert.False(cutscene.IsPlaying);
		Assert.Equal(Vector3.zero, level.vehicles[0].transform.position);
	}

	[Fact]
	public void LeavingTheParkingBayResetsItsTimer()
	{
		FinalDestinationhilliBus bus = null;
		Play(l => bus = Bus(l, false, false));
		bus.SendMessage("OnTriggerEnter", Body(0));
		// After a 4 s stay and an exit, 4.9 s after re-entry is still short of five seconds, so
		// the first 4 s were dropped. At 6.1 s the level is clear.
		Host.Run(4);
		bus.SendMessage("OnTriggerExit", Body(0));
		Host.Run(1);
		Assert.False(bus.parkingSign.activeSelf);
		bus.SendMessage("OnTriggerEnter", Body(0));
		Host.Run(4.9f);
		Assert.False(FinalDestinationhilliBus.reached);
		Host.Run(1.2f);
		Assert.Equal(GameControllerScript.GameState.isLevelClear, level.game.currentState);
	}

	// The hand-over marker for the first task, and the player's collider on vehicle 0.
	changePlayerObjectiveCompleted marker;
	Collider playerCollider;

	/// <summary>
	/// Creates the marker trigger with its map item disabled and target 1 as the next objective,
	/// plus the tagged player collider it detects.
	/// </summary>
	void PlayWithMarker() => Play(l =>
	{
		GameObject go = StoryLevel.Make("Change player marker");
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<bl_MiniMapItem>().enabled = false;
		marker = go.AddComponent<changePlayerObjectiveCompleted>();
		marker.nextObjective = l.targets[1];
		playerCollider = PlayerCollider(l);
	});

	[Fact]
	public void StayingThreeSecondsAtTheMarkerHandsTheVehicleOver()
	{
		PlayWithMarker();
		GameObject go = marker.gameObject;
		bl_MiniMapItem item = go.GetComponent<bl_MiniMapItem>();
		Assert.True(item.enabled);
		go.SendMessage("OnTriggerEnter", playerCollider);
		// 2.9 s of stays is short of the 3 s hold and 0.2 s more completes it. Stay also stops
		// once the marker is destroyed.
		Stay(go, playerCollider, 2.9f);
		AssertHandedOver(false);
		Stay(go, playerCollider, 0.2f);
		AssertHandedOver(true);
		Assert.True(item.isHidden);
		Assert.False(go);
	}

	[Fact]
	public void LeavingTheMarkerWithinThreeSecondsCancelsTheHandOver()
	{
		PlayWithMarker();
		GameObject go = marker.gameObject;
		go.SendMessage("OnTriggerEnter", playerCollider);
		Stay(go, playerCollider, 1);
		// After an exit at 1 s, 3 s of frames without stays must not complete, and the marker must
		// still exist.
		go.SendMessage("OnTriggerExit", playerCollider);
		Host.Run(3);
		AssertHandedOver(false);
		Assert.True(go);
	}

	// A tagged car's body and a trigger zone with `T` on it.
	static (Collider car, T zone) Zone<T>() where T : Component
	{
		GameObject car = Make("Car");
		car.tag = "Player";
		return (car.AddComponent<BoxCollider>(), Make("Zone").AddComponent<T>());
	}

	[Fact]
	public void TaggedEntrySwitchesObjectsTurnsTheCameraToOrbitAndRemovesTheZone()
	{
		// The untagged entry must do nothing. The Player entry activates both objects, and `both`
		// ending inactive shows the deactivate list is applied after the activate list.
		var (car, zone) = Zone<colliderCollisionOperation>();
		on = Make("On");
		GameObject both = Make("Both");
		on.SetActive(false);
		RCC_Camera camera = Make("RCC Camera").AddComponent<RCC_Camera>();
		camera.orbitCamera = Make("Orbit camera", camera.transform);
		camera.orbitCamera.SetActive(false);
		camera.cameraSwitchCount = 1;
		zone.gameObjectTag = "Player";
		zone.isObjectsToActivate = zone.isObjectsToDeactivate = zone.isActivateOrbitCamera = zone.shouldITerminateMyself = true;
		zone.objectsToActivate = new[] { on, both };
		zone.objectsToDeactivate = new[] { both };
		zone.rccCameraManager = camera;
		zone.SendMessage("OnTriggerEnter", Make("Untagged").AddComponent<BoxCollider>());
		Assert.False(on.activeSelf);

		zone.SendMessage("OnTriggerEnter", car);
		Assert.True(on.activeSelf);
		Assert.False(both.activeSelf);
		Assert.Equal(RCC_Camera.CameraMode.ORBIT, camera.cameraMode);
		Assert.True(camera.orbitCamera.activeSelf);
		// The zone must remove itself between 1.9 s and 2.1 s after the entry.
		Host.Run(1.9f);
		Assert.True(zone);
		Host.Run(0.2f);
		Assert.False(zone);
	}

	[Fact]
	public void StayingLongEnoughSwitchesObjectsOnceAndRemovesTheZoneLater()
	{
		var (car, zone) = Zone<collisionStay>();
		on = Make("On");
		off = Make("Off");
		on.SetActive(false);
		// A 0.8 s stay, an exit, and 0.8 s more is short of the 1 s stay, so the exit restarts the
		// count. 0.3 s more passes 1 s and switches the objects.
		zone.tagToBeDetected = "Player";
		zone.stayTimeInCollider = 1;
		zone.isObjectsBeActivated = zone.isObjectsToBeDeactivated = zone.isSelfTerminated = true;
		zone.objectsToBeActivated = new[] { on };
		zone.objectsToBeDeactivated = new[] { off };
		zone.selfTerminateAfter = 2;
		Stay(zone.gameObject, car, 0.8f);
		zone.SendMessage("OnTriggerExit", car);
		Stay(zone.gameObject, car, 0.8f);
		Assert.False(on.activeSelf);
		Stay(zone.gameObject, car, 0.3f);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);

		// Resetting `on` shows the switch does not repeat under 1.2 s more of stays. The zone is
		// still present then and gone a second later, in line with selfTerminateAfter of 2.
		on.SetActive(false);
		Stay(zone.gameObject, car, 1.2f);
		Assert.False(on.activeSelf);
		Assert.True(zone);
		Host.Run(1);
		Assert.False(zone);
	}

	[Fact]
	public void EachCheckpointCountsOnceAndTheLastSwitchesObjectsOn()
	{
		GameObject finish = Make("Finish");
		finish.SetActive(false);
		GameObject car = Make("Car");
		car.tag = "Player";
		Collider body = car.AddComponent<BoxCollider>();
		// Three checkpoints share a total of 3. Each Player entry destroys its own checkpoint, and
		// `finish` stays hidden until the third.
		checkPoints[] points = new checkPoints[3];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = Make("Checkpoint " + i).AddComponent<checkPoints>();
			points[i].totalCheckPoints = points.Length;
			points[i].specifiedTag = "Player";
			points[i].isObjectsToActivate = true;
			points[i].toActivateObjects = new[] { finish };
		}
		Host.Frame();
		// An untagged entry on the first checkpoint must count for nothing and leave it in place.
		points[0].SendMessage("OnTriggerEnter", Make("Untagged").AddComponent<BoxCollider>());
		for (int i = 0; i < points.Length; i++)
		{
			Assert.False(finish.activeSelf);
			GameObject point = points[i].gameObject;
			point.SendMessage("OnTriggerEnter", body);
			Host.Frame();
			Assert.False(point);
		}
		Assert.True(finish.activeSelf);
	}
}
