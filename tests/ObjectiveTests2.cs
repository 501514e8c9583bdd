/*
 * Tests the construction-task objectives, sending trigger and collision callbacks directly and
 * then reading the objects, info panel and ad count they change. Level builds the level and runs
 * its start-up frame. Hidden makes an inactive object, Body a tagged box collider, and Trigger a
 * trigger collider carrying the component under test. FlipsAfter checks a timed change by sampling
 * 0.1 s before and 0.1 s after the stated delay. Popped and TaskImage read two info-panel signs of
 * completion: the panel tween played backwards, and task image 0 hidden.
 */
using System;
using CinemaDirector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Objectives placed in the example's story level: crane pile, heavy truck slots, excavator crush,
/// roller and pavor roads, cutscene zones and HUD, warnings and gauges.
/// </summary>
public class ObjectiveTests2 : SceneTest
{
	static StoryLevel Level()
	{
		StoryLevel level = StoryLevel.Build();
		Host.Frame();
		return level;
	}

	static GameObject Hidden(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.SetActive(false);
		return go;
	}

	static Collider Body(string tag, string name = null)
	{
		GameObject go = Make(name ?? tag);
		go.tag = tag;
		return go.AddComponent<BoxCollider>();
	}

	static T Trigger<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go.AddComponent<T>();
	}

	// Runs frames to just before and just after that many seconds from now: the state flips between.
	static void FlipsAfter(float seconds, Func<bool> state)
	{
		bool before = state();
		Host.Run(seconds - 0.1f);
		Assert.Equal(before, state());
		Host.Run(0.2f);
		Assert.NotEqual(before, state());
	}

	static bool Popped(StoryLevel level) => level.game.infoPanel.GetComponent<DOTweenAnimation>().isBackwards;
	static bool TaskImage(StoryLevel level) => level.game.infoPanelObjects.gameIncompleteImages[0].activeSelf;

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CraneLoadEnteringThePileCompletesItsObjective(bool adsAndCamera)
	{
		// Starting in ORBIT makes a switch to TPS visible. The row without ads and camera expects
		// ORBIT kept and no interstitial.
		StoryLevel level = Level();
		level.rccCamera.cameraSwitchCount = 6;
		level.rccCamera.cameraMode = RCC_Camera.CameraMode.ORBIT;
		GameObject target = Make("Pile target"), shown = Hidden("Shown"), gone = Make("Gone");
		cranePileOperation pile = Trigger<cranePileOperation>("Pile trigger", target.transform);
		pile.colliderTagName = "CraneLoad";
		pile.updateInfoPanel = pile.isInfoPanelToPopedup = pile.isToActivate = pile.isToDeactivate = true;
		pile.toActivateObjects = new[] { shown };
		pile.toDeactivateObjects = new[] { gone };
		pile.isRccCameraToActivate = pile.isAdsToBeUsed = adsAndCamera;
		pile.rccCameraManager = level.rccCamera;
		pile.gameManagerScript = level.game;
		Host.Frame();

		// An untagged rock leaves the target in place. Only the CraneLoad entry completes and
		// destroys it.
		pile.SendMessage("OnTriggerEnter", Body("Untagged", "Rock"));
		Host.Frame();
		Assert.True(target);
		pile.SendMessage("OnTriggerEnter", Body("CraneLoad"));
		Host.Frame();

		Assert.False(target);
		Assert.True(shown.activeSelf);
		Assert.False(gone.activeSelf);
		Assert.False(TaskImage(level));
		Assert.True(Popped(level));
		Assert.Equal(adsAndCamera ? RCC_Camera.CameraMode.TPS : RCC_Camera.CameraMode.ORBIT, level.rccCamera.cameraMode);
		Assert.Equal(adsAndCamera ? 1 : 0, FGLEnhance.InterstitialsShown);
	}

	[Fact]
	public void CargoSnapsIntoTruckSlotsAndTheLastSlotHandsTheTruckOver()
	{
		StoryLevel level = Level();
		Transform truck = level.vehicles[1].transform;
		truck.gameObject.SetActive(true);
		Rigidbody trailer = Make("Trailer").AddComponent<Rigidbody>();
		GameObject previous = Make("Crane objective"), next = Hidden("Drive objective");
		bl_MiniMapItem marker = previous.AddComponent<bl_MiniMapItem>();
		heavyTruckObjects[] slots = new heavyTruckObjects[2];
		for (int i = 0; i < 2; i++)
		{
			slots[i] = Trigger<heavyTruckObjects>("Slot " + i, truck);
			// The slots sit 1 up, at 0 and 2 back on the truck and turned 90 degrees. This lets
			// the position and rotation checks show each cargo was snapped to its slot.
			slots[i].transform.localPosition = new Vector3(0, 1, -2 * i);
			slots[i].transform.localRotation = Quaternion.Euler(0, 90, 0);
			slots[i].tagName = "Cargo";
			slots[i].iskinematicsObjects = new[] { trailer.gameObject };
		}
		// Slot 1 starts inactive and slot 0 activates it, so the slots fill in order. Only slot 1
		// hands the truck over and updates info-panel image 1.
		slots[0].objectToActivate = slots[1].gameObject;
		slots[1].gameObject.SetActive(false);
		slots[1].activateNewPlayer = slots[1].updateInfoPanel = true;
		slots[1].previousObjective = previous;
		slots[1].nextObjective = next;
		slots[1].infoPanelImageNumber = 1;
		Host.Frame();
		// The trailer is made kinematic by the first frame.
		Assert.True(trailer.isKinematic);

		Collider[] cargo = new Collider[2];
		for (int i = 0; i < 2; i++)
		{
			cargo[i] = Body("Cargo", "Cargo " + i);
			cargo[i].gameObject.AddComponent<Rigidbody>();
			// Each cargo is jointed to vehicle 0. Slotting must remove the joint and the
			// Rigidbody, clear the tag and parent the cargo to the truck.
			cargo[i].gameObject.AddComponent<FixedJoint>().connectedBody = level.vehicles[0].GetComponent<Rigidbody>();
			slots[i].SendMessage("OnTriggerEnter", cargo[i]);
			Host.Frame();
			Assert.Equal("Untagged", cargo[i].tag);
			Assert.Null(cargo[i].GetComponent<FixedJoint>());
			Assert.Null(cargo[i].GetComponent<Rigidbody>());
			Assert.Same(truck, cargo[i].transform.parent);
			Assert.True(cargo[i].transform.position == slots[i].transform.position);
			Assert.True(cargo[i].transform.rotation == slots[i].transform.rotation);
			Assert.True(slots[1].gameObject.activeSelf);
			Assert.Equal(i == 1, next.activeSelf);
		}

		Assert.Equal("Player", level.vehicles[1].tag);
		Assert.False(previous.activeSelf);
		Assert.True(marker.isHidden);
		Assert.False(level.game.infoPanelObjects.gameIncompleteImages[1].activeSelf);
		Assert.True(trailer.isKinematic);
		// The trailer turns non-kinematic about 9.95 s after the last slot fills.
		FlipsAfter(9.95f, () => trailer.isKinematic);
	}

	[Fact]
	public void ExcavatorScoopsThePileAndItsDropsCompleteTheSharedCount()
	{
		StoryLevel level = Level();
		GameObject next = Hidden("Next objective"), current = Make("Crush objective");
		GameObject prefab = Body("excavatorCrushPile", "Crush pile").gameObject;
		vehiclesFuntionalityControllerScript vehicle = Make("Vehicle functionality").AddComponent<vehiclesFuntionalityControllerScript>();
		var excavator = vehicle.excavatorFunctionalityObjects = new vehiclesFuntionalityControllerScript.excavatorFunctionality
		{
			crushPileExcavatorBucket = Hidden("Bucket pile"),
			excavatorParticleSystem = Hidden("Dust"),
			crushPileToInstantiate = prefab,
			crushPileInstantiationPoint = Make("Bucket mouth").transform,
		};
		vehicle.gameManager = level.game;
		vehicle.toActivateObjective = new[] { next };
		vehicle.toDeactivateObjective = new[] { current };
		GameObject background = Hidden("Progress background"), bucketFill = Hidden("Bucket fill");
		Image bar = Make("Progress").AddComponent<Image>();
		// Every target shares a count of 6, one bar and one bucket-fill image. `model` adds a
		// child that can grow, and `pick` makes the trigger the scoop source.
		excavatorCrushOperation Pile(string name, bool pick, bool model)
		{
			excavatorCrushOperation op = Trigger<excavatorCrushOperation>(name);
			if (model) Make("Pile model", op.transform);
			op.totalNumberOfCollisionCounts = 6;
			op.backgroundImage = background;
			op.imageToShowProgress = bar;
			op.bucketFillImage = bucketFill;
			op.isPileToPick = pick;
			return op;
		}
		excavatorCrushOperation pick = Pile("Pick pile", true, false), a = Pile("Target A", false, true);
		excavatorCrushOperation b = Pile("Target B", false, true), bare = Pile("Bare target", false, false);
		Host.Frame();

		Collider bucket = Body("excavatorBucket");
		// A stay at 60 degrees about x leaves the bucket empty. At 100 degrees it fills, so the
		// bucket angle gates each scoop.
		bucket.transform.localRotation = Quaternion.Euler(60, 0, 0);
		pick.SendMessage("OnTriggerStay", bucket);
		Assert.False(excavator.crushPileExcavatorBucket.activeSelf);
		for (int scoop = 1; scoop <= 3; scoop++)
		{
			bucket.transform.localRotation = Quaternion.Euler(100, 0, 0);
			pick.SendMessage("OnTriggerStay", bucket);
			pick.SendMessage("OnTriggerStay", bucket);
			Assert.True(excavator.crushPileExcavatorBucket.activeSelf && bucketFill.activeSelf);
			// Each scoop shrinks the pick pile by 0.1 of scale: 0.9, then 0.8, and the third
			// leaves 0 and deactivates it.
			Assert.Equal(scoop < 3 ? 1 - 0.1f * scoop : 0, pick.transform.localScale.x, 4);
			// Rotation-ready spawns a clone of the prefab, which target A must destroy on entry.
			vehicle.excavatorBucketRotationReady();
			Collider dropped = GameObject.Find("Crush pile(Clone)").GetComponent<Collider>();
			a.SendMessage("OnTriggerEnter", dropped);
			Host.Frame();
			Assert.False(dropped);
		}
		Assert.False(pick.gameObject.activeSelf);
		// Three drops into A make 3 of the shared 6, so the bar reads 0.5 and A's model has grown
		// past 1.5.
		Assert.Equal(0.5f, bar.fillAmount, 4);
		Assert.True(a.transform.GetChild(0).localScale.x > 1.5f);

		Collider stray = Body("excavatorCrushPile", "Stray pile");
		// The target with no model child must leave this pile in place.
		bare.SendMessage("OnTriggerEnter", stray);
		Host.Frame();
		Assert.True(stray);
		// Three drops into B bring the shared count to 6. The task completes only then, so
		// `current` stays active until the last drop.
		for (int drop = 0; drop < 3; drop++)
		{
			Assert.True(current.activeSelf);
			b.SendMessage("OnTriggerEnter", Body("excavatorCrushPile", "Crush pile"));
			Host.Frame();
		}
		Assert.True(next.activeSelf);
		Assert.False(current.activeSelf);
		Assert.False(TaskImage(level));
		Assert.True(Popped(level));
	}

	[Fact]
	public void RollerRollsEachPatchOnceAndTheLastShowsTheNextObjective()
	{
		StoryLevel level = Level();
		Material rolled = new Material();
		GameObject road = Hidden("Road"), next = Hidden("Next objective"), background = Hidden("Bar background");
		Image bar = Hidden("Bar").AddComponent<Image>();
		rollerRoadOperation[] patches = new rollerRoadOperation[4];
		for (int i = 0; i < 4; i++)
		{
			patches[i] = Trigger<rollerRoadOperation>("Patch " + i, road.transform);
			patches[i].gameObject.AddComponent<MeshRenderer>().enabled = false;
			patches[i].toChangeWith = rolled;
			patches[i].numberOfPatches = 4;
			patches[i].toActivateObjective = next;
			patches[i].tagToBeDetected = "Roller";
			patches[i].backgroundImage = background;
			patches[i].imageToShowProgress = bar;
			patches[i].isInfoPanelToPopedup = true;
		}
		road.SetActive(true);
		// By 3.1 s after the road is shown, the bar and its background are up.
		Host.Run(3.1f);
		Assert.True(background.activeSelf && bar.gameObject.activeSelf);

		Collider roller = Body("Roller");
		patches[0].SendMessage("OnTriggerEnter", roller);
		// A repeat on patch 0 and an untagged car on patch 1 add nothing. Three rolled patches out
		// of four give 0.75.
		patches[0].SendMessage("OnTriggerEnter", roller);
		patches[1].SendMessage("OnTriggerEnter", Body("Untagged", "Car"));
		patches[1].SendMessage("OnTriggerEnter", roller);
		patches[2].SendMessage("OnTriggerEnter", roller);
		MeshRenderer first = patches[0].GetComponent<MeshRenderer>();
		Assert.Same(rolled, first.material);
		Assert.True(first.enabled);
		Assert.Equal(0.75f, bar.fillAmount, 4);
		Assert.False(next.activeSelf);
		// 1.5 s later the patch has another material and its collider is off, so it cannot count
		// again.
		Host.Run(1.5f);
		Assert.NotSame(rolled, first.material);
		Assert.False(patches[0].GetComponent<Collider>().enabled);

		// The fourth patch completes the task: next objective shown, task image hidden, panel
		// popped, bar and background hidden.
		patches[3].SendMessage("OnTriggerEnter", roller);
		Assert.True(next.activeSelf);
		Assert.False(TaskImage(level));
		Assert.True(Popped(level));
		Assert.False(background.activeSelf || bar.gameObject.activeSelf);
	}

	[Fact]
	public void PavorPavesEachPatchOnceAndShowsEachObjectiveAtItsCount()
	{
		GameObject pile = Make("Pavor pile"), hint = Make("Hint");
		GameObject[] objectives = { Hidden("Objective 1"), Hidden("Objective 3") };
		Material paved = new Material();
		pavorRoadOperation[] patches = new pavorRoadOperation[3];
		for (int i = 0; i < 3; i++)
		{
			patches[i] = Trigger<pavorRoadOperation>("Patch " + i);
			patches[i].gameObject.AddComponent<MeshRenderer>();
			patches[i].crushPileInPavor = pile;
			patches[i].materialToChangeWith = paved;
			patches[i].numberOfPatches = 3;
			// The two arrays pair up: objective 1 shows after the first paved patch and objective
			// 3 after the third.
			patches[i].afterWhenToActivateObjective = new[] { 1, 3 };
			patches[i].toActivateObjective = objectives;
			patches[i].toDeactivateObjects = new[] { hint };
		}
		Host.Frame();
		Material original = patches[0].GetComponent<MeshRenderer>().material;

		Collider distributor = Body("PavorDistributor");
		patches[0].SendMessage("OnTriggerEnter", distributor);
		// A second entry on the same patch must not count again or show objective 3 early.
		patches[0].SendMessage("OnTriggerEnter", distributor);
		Assert.Same(paved, patches[0].GetComponent<MeshRenderer>().material);
		Assert.True(objectives[0].activeSelf);
		Assert.False(objectives[1].activeSelf || hint.activeSelf);
		Host.Run(0.5f);
		// Half a second later the patch's own material is back.
		Assert.Same(original, patches[0].GetComponent<MeshRenderer>().material);
		// After one patch the pile is lowered to -0.08 and scaled to about 0.995. After three it
		// is at -0.24, 0.08 per patch.
		Assert.Equal(0.995f, pile.transform.localScale.x, 0.0015f);
		Assert.Equal(-0.08f, pile.transform.localPosition.y, 4);

		patches[1].SendMessage("OnTriggerEnter", distributor);
		Assert.False(objectives[1].activeSelf);
		patches[2].SendMessage("OnTriggerEnter", distributor);
		Assert.True(objectives[1].activeSelf);
		Host.Run(0.5f);
		Assert.Equal(-0.24f, pile.transform.localPosition.y, 4);
	}

	[Fact]
	public void StayingInCutsceneZonesPlaysTheCutscenesInStoryOrder()
	{
		Cutscene[] story = { Make("Cutscene 0").AddComponent<Cutscene>(), Make("Cutscene 1").AddComponent<Cutscene>() };
		GameObject background = Hidden("Progress background");
		Image progress = Hidden("Progress").AddComponent<Image>();
		cutsceneActivator[] zones = new cutsceneActivator[2];
		for (int i = 0; i < 2; i++)
		{
			zones[i] = Trigger<cutsceneActivator>("Trigger", Make("Zone " + i).transform);
			zones[i].cutScenesToPlay = story;
			zones[i].tagToBeDetected = "Player";
			zones[i].backgroundImage = background;
			zones[i].showProgressImage = progress;
			zones[i].specifiedTime = 2;
		}
		Host.Frame();
		Collider player = Body("Player");
		// Stays at 0.02 s per frame and stops once the zone's object is no longer active in the
		// hierarchy.
		void Stay(cutsceneActivator zone, float seconds)
		{
			for (float t = 0; t < seconds && zone.gameObject.activeInHierarchy; t += 0.02f)
			{
				zone.SendMessage("OnTriggerStay", player);
				Host.Frame();
			}
		}

		zones[0].SendMessage("OnTriggerEnter", player);
		Assert.True(background.activeSelf && progress.gameObject.activeSelf);
		Stay(zones[0], 1.5f);
		// An exit after 1.5 s hides the progress and restarts the count. After re-entry 1.5 s does
		// not play and 2.5 s does, against specifiedTime 2.
		zones[0].SendMessage("OnTriggerExit", player);
		Assert.False(background.activeSelf || progress.gameObject.activeSelf);
		zones[0].SendMessage("OnTriggerEnter", player);
		Stay(zones[0], 1.5f);
		Assert.False(story[0].IsPlaying);
		Stay(zones[0], 1);
		Assert.True(story[0].IsPlaying);
		// Playing deactivates the zone's parent and hides the progress. Zone 1 then plays the
		// second cutscene, so the zones follow one story order.
		Assert.False(zones[0].transform.parent.gameObject.activeSelf);
		Assert.False(background.activeSelf || progress.gameObject.activeSelf);

		zones[1].SendMessage("OnTriggerEnter", player);
		Stay(zones[1], 2.5f);
		Assert.True(story[1].IsPlaying);
	}

	[Fact]
	public void HudShowsOneSecondAfterItsCutsceneDuration()
	{
		Cutscene intro = Make("Intro").AddComponent<Cutscene>();
		intro.Duration = 3;
		hudSystemActivator activator = Make("HUD activator").AddComponent<hudSystemActivator>();
		activator.cutSceneToFinish = intro;
		activator.hudSystem = Hidden("HUD");
		Assert.False(activator.hudSystem.activeSelf);
		// The HUD shows between 3.9 s and 4.1 s: the cutscene's 3 s Duration plus one second.
		FlipsAfter(4, () => activator.hudSystem.activeSelf);
	}

	[Fact]
	public void ExcavatorBucketHittingTheOutlineWarnsForTwoSeconds()
	{
		StoryLevel level = Level();
		GameObject outline = Make("Blue outline");
		outline.AddComponent<BoxCollider>();
		outline.AddComponent<displayWarning>().gameManager = level.game;
		Host.Frame();
		GameObject panel = level.game.objectiveElements[0];

		// A collision from an untagged rock leaves objective panel 0 hidden. The excavatorBucket
		// shows it with the warning text for 2 s.
		outline.SendMessage("OnCollisionEnter", new Collision(Body("Untagged", "Rock").gameObject));
		Assert.False(panel.activeSelf);
		outline.SendMessage("OnCollisionEnter", new Collision(Body("excavatorBucket").gameObject));
		Assert.True(panel.activeSelf);
		Assert.Equal("Don't Damage The Excavator, Avoid Blue Outline", level.notice.text);
		FlipsAfter(2, () => panel.activeSelf);
	}

	[Fact]
	public void DistanceGaugeEmptiesWithThePlayersDistance()
	{
		StoryLevel level = Level();
		GameObject spot = Make("Safe spot");
		spot.transform.position = level.vehicles[0].transform.position + new Vector3(0, 0, 30);
		distanceChecker checker = Make("Distance checker").AddComponent<distanceChecker>();
		checker.distanceB = spot;
		checker.safe_L_empty = Make("Gauge").AddComponent<Image>();
		checker.fill_value = 0.01f;
		Host.Run(1.1f);
		// 0.7 equals 1 minus 30 times 0.01: the spot's distance scaled by fill_value, taken off a
		// full gauge.
		Assert.Equal(0.7f, checker.safe_L_empty.fillAmount, 4);
	}

	[Fact]
	public void PercentageShowsTheShareOfChildrenRemoved()
	{
		Transform field = Make("Cultivation").transform;
		for (int i = 0; i < 20; i++) Make("Crop " + i, field);
		checkPercentage check = Make("Percentage").AddComponent<checkPercentage>();
		check.cultivationObject = field;
		check.percentageText = Make("Text").AddComponent<Text>();
		Host.Frame();
		Assert.Equal("0%", check.percentageText.text);
		// Removing 15 of 20 children should read 15 / 20 = 75%.
		for (int i = 0; i < 15; i++) UnityEngine.Object.Destroy(field.GetChild(i).gameObject);
		Host.Frame();
		// Destroy takes effect at the end of the frame, so the second frame is the first to see
		// the smaller child count.
		Host.Frame();
		Assert.Equal("75%", check.percentageText.text);
	}
}
