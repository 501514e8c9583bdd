/*
 * Exercises the forklift scripts in a simulated scene. The scene has fork objects tagged for the
 * lift, a controller pointing at them, and loads or rover spots that are driven by sending
 * collision and trigger messages and advancing the host clock. Each test builds its objects and
 * runs a frame. It then drives the controller with lift and stop calls and checks fork positions,
 * joints, gravity, objective panel text and minimap markers. The forks are created in the
 * constructor, and xUnit builds a new test class instance per test, so each test has fresh forks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ForkliftTests : VehicleTest
{
	/// <summary>
	/// The fork body carries the tag that assigners are given, and its Rigidbody is the body a
	/// locked load's joint must connect to.
	/// </summary>
	readonly GameObject forks;

	public ForkliftTests()
	{
		forks = Make("Forks");
		forks.tag = "forkLiftForks";
		forks.AddComponent<Rigidbody>();
	}

	/// <summary>
	/// Builds a new controller on its own object, with this test's forks as the part it moves.
	/// </summary>
	forkLiftControllerScript Forklift()
	{
		forkLiftControllerScript lift = Make("ForkLift").AddComponent<forkLiftControllerScript>();
		lift.forkLifter = forks;
		return lift;
	}

	[Fact]
	public void HeldLiftStopsAtEachLimitAndReleaseReportsOncePerDirection()
	{
		forkLiftControllerScript lift = Forklift();
		int raised = 0;
		// The event is static, so the counter subscribes through the type rather than through the
		// controller instance.
		forkLiftControllerScript.forkLiftButtonEventPublisher += () => raised++;
		Host.Frame();

		// Direction 1 raises and 2 lowers. After 3 seconds up, the forks sit in the narrow upper
		// band, and after 5 seconds down, in the lower one, so holding past a limit moves them no
		// further.
		lift.liftForK(1);
		Host.Run(3f);
		Assert.InRange(forks.transform.localPosition.z, 0.276f, 0.2781f);
		lift.stopForkLift();
		lift.liftForK(2);
		Host.Run(5f);
		Assert.InRange(forks.transform.localPosition.z, -0.1321f, -0.13f);
		lift.stopForkLift();
		// Pressing and releasing up a second time adds no event. The count is therefore 2: one for
		// the first up release and one for the down release.
		lift.liftForK(1);
		Host.Frame();
		lift.stopForkLift();
		Assert.Equal(2, raised);
	}

	[Fact]
	public void AssignedLoadRaisedAbove3IsLockedToTheForksAndDroppedBelowTheReleaseHeight()
	{
		// The panel starts hidden so that its showing can be observed.
		GameObject panel = Level().objectiveElements[0];
		panel.SetActive(false);
		Text message = GameObject.Find("ObjectiveText").GetComponent<Text>();
		forkLiftControllerScript lift = Forklift();
		GameObject load = Make("Load");
		load.transform.localPosition = new Vector3(0, 2.5f, 0);
		Rigidbody loadBody = load.AddComponent<Rigidbody>();
		forkLiftOperation assigner = load.AddComponent<forkLiftOperation>();
		assigner.forkliftController = lift;
		assigner.isObjectAssigner = true;
		assigner.objectAssignerTag = "forkLiftForks";
		load.AddComponent<forkLiftAttachObject>().forkLiftController = lift.gameObject;
		Host.Frame();

		// Collision messages are sent directly. Enter followed by Stay with the forks hands the
		// load to the controller with a release height of 0.2 and shows the lock hint.
		load.SendMessage("OnCollisionEnter", new Collision(forks));
		load.SendMessage("OnCollisionStay", new Collision(forks));
		Assert.Same(load, lift.objectToLift);
		Assert.Equal(0.2f, lift.objectToLiftFixedJointRemoveHeight);
		Assert.True(panel.activeSelf);
		Assert.Equal("Lift Up To Lock The Object", message.text);
		// Exit hides the hint, and a later Stay shows it again, so the panel follows ongoing
		// contact.
		load.SendMessage("OnCollisionExit", new Collision(forks));
		Assert.False(panel.activeSelf);
		load.SendMessage("OnCollisionStay", new Collision(forks));
		Assert.True(panel.activeSelf);

		// After 3.5 seconds of raising, the load is still at its start height of 2.5, so no joint
		// exists yet. Moving it to 3.5, above 3, lets the next second of lifting lock it.
		lift.liftForK(1);
		Host.Run(3.5f);
		Assert.Null(load.GetComponent<FixedJoint>());
		load.transform.localPosition = new Vector3(0, 3.5f, 0);
		Host.Run(1f);
		lift.stopForkLift();
		Assert.Same(forks.GetComponent<Rigidbody>(), load.GetComponent<FixedJoint>().connectedBody);
		Assert.False(loadBody.useGravity);
		Assert.Equal("Object Locked, Good To Go", message.text);
		// The locked message is still up 2.4 seconds later and gone 0.2 seconds after that.
		Host.Run(2.4f);
		Assert.True(panel.activeSelf);
		Host.Run(0.2f);
		Assert.False(panel.activeSelf);

		// One second of lowering releases the load: its joint is removed and gravity comes back.
		lift.liftForK(2);
		Host.Run(1f);
		Assert.Null(load.GetComponent<FixedJoint>());
		Assert.True(loadBody.useGravity);
	}

	[Fact]
	public void OnlyTheAssignerTagHandsOverAndEngineStartSwitchesOnTheFirstObjectiveOfANonAssigner()
	{
		forkLiftControllerScript lift = Forklift();
		// Spots start with their minimap item disabled so that enabling can be observed.
		Func<GameObject> spot = () => { GameObject s = Make("Spot"); s.AddComponent<bl_MiniMapItem>().enabled = false; return s; };
		GameObject first = spot(), second = spot(), assignerSpot = spot();
		forkLiftOperation objective = Make("Objective").AddComponent<forkLiftOperation>();
		objective.objectiveSpots = new[] { first, second };
		forkLiftOperation assigner = Make("Crate").AddComponent<forkLiftOperation>();
		assigner.forkliftController = lift;
		assigner.isObjectAssigner = true;
		assigner.objectAssignerTag = "forkLiftForks";
		assigner.objectiveSpots = new[] { assignerSpot };
		Host.Frame();

		// The first spot has no tag, so a collision with it hands nothing to the controller.
		assigner.SendMessage("OnCollisionEnter", new Collision(first));
		Assert.Null(lift.objectToLift);

		// Starting the engine of a story level turns on only the first spot of the operation that
		// is not an assigner. Its second spot and the assigner's own spot stay off.
		StoryLevel level = StoryLevel.Build();
		Host.Run(0.1f);
		level.game.selectControls(0);
		level.game.toggleEngine();
		Assert.True(first.GetComponent<bl_MiniMapItem>().enabled);
		Assert.False(second.GetComponent<bl_MiniMapItem>().enabled);
		Assert.False(assignerSpot.GetComponent<bl_MiniMapItem>().enabled);
	}

	[Fact]
	public void RoverSpotPlacesTheFirstTaggedObjectOnceEnabledAndRemovesItsBody()
	{
		GameObject rover = Make("Rover");
		forkLiftObjectOnMarsRover place = Add<forkLiftObjectOnMarsRover>("Spot", p =>
		{
			p.enabled = false;
			p.colliderToDetect = "Crate";
		});
		place.transform.SetParent(rover.transform, false);
		place.transform.localPosition = new Vector3(1, 2, 3);
		place.transform.localEulerAngles = new Vector3(0, 90, 0);
		Func<string, Collider> crate = tag =>
		{
			GameObject c = Make(tag);
			c.tag = tag;
			c.AddComponent<Rigidbody>();
			return c.AddComponent<BoxCollider>();
		};
		Collider placed = crate("Crate"), other = crate("Crate"), untagged = crate("Untagged");
		placed.gameObject.AddComponent<FixedJoint>();   // still joined to the forks
		Host.Frame();

		// While the component is disabled, even a matching crate stays unparented.
		place.SendMessage("OnTriggerStay", placed);
		Assert.Null(placed.transform.parent);
		place.enabled = true;
		// Once the spot is enabled, the untagged crate is skipped. The first Crate is parented to
		// the rover at the spot's local pose and loses its Rigidbody and joint. The second Crate
		// in the same frame is left alone and keeps its body.
		place.SendMessage("OnTriggerStay", untagged);
		place.SendMessage("OnTriggerStay", placed);
		place.SendMessage("OnTriggerStay", other);
		Host.Frame();
		Assert.Same(rover.transform, placed.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), placed.transform.localPosition);
		AssertTurned(new Vector3(0, 90, 0), placed.gameObject);
		Assert.Null(placed.GetComponent<Rigidbody>());
		Assert.Null(placed.GetComponent<FixedJoint>());
		Assert.Null(untagged.transform.parent);
		Assert.Null(other.transform.parent);
		Assert.NotNull(other.GetComponent<Rigidbody>());
	}
}
