/*
 * Tests the level's vehicle functionality object on a story level. Completing a task swaps the
 * active objective, updates the info panel and raises the excavator drop event only for an
 * excavator. An area report raises whichever wheelbarrow or dump-truck event is assigned. Level
 * builds the functionality object with one objective to show and one to end, and each test counts
 * raises through listeners on fresh GameEvents.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>Checks and objects the vehicle functionality tests share.</summary>
internal static class Level
{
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
		// The next objective starts hidden and the current one active, so the test can see
		// taskCompleted flip both.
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
		gc = StoryLevel.Build().game;
		vf = Level.Functionality(out next, out current);
	}

	/// <summary>
	/// Every GameEvent made here adds to the one raised counter, so a test reads the total over all
	/// its events.
	/// </summary>
	GameEvent Listened()
	{
		GameEvent e = ScriptableObject.CreateInstance<GameEvent>();
		e.RegisterListener(() => raised++);
		return e;
	}

	/// <summary>
	/// "Excavator" must raise the drop event once and "Crane" not at all, while both switch
	/// objectives and update the panel.
	/// </summary>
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
		// values is {vehicle, entered}. Vehicle 2 with entered 1 goes to the pickup event, 2 with
		// 0 to the drop event, and 6 to the dump-truck drop event, matching the assignment below.
		int[] values = { vehicle, entered };

		// This first call runs before the case's event is assigned, so a total of exactly one
		// after the second call shows it raised nothing.
		vf.vehicleInExpectedArea(values);
		GameEvent e = Listened();
		if (vehicle == 6) vf.dumperTruckDropEvent = e;
		else if (entered == 1) vf.WheelBarrowPickupEvent = e;
		else vf.WheelBarrowDropEvent = e;
		vf.vehicleInExpectedArea(values);

		Assert.Equal(1, raised);
	}
}
