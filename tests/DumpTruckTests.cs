using UnityEngine;
using Xunit;

public class DumpTruckTests : SceneTest
{
	readonly GameControllerScript gc;
	readonly vehiclesFuntionalityControllerScript vf;
	readonly dumpTruckControllerScript truck;
	readonly GameObject next, current, bed, door;
	readonly GameObject[] inTruck, onGround, buttons;
	int tutorialPresses;

	void Pressed() => tutorialPresses++;

	public DumpTruckTests()
	{
		// Controller slot 6 is the dump truck, and the objectives use it by that number.
		gc = StoryLevel.Build(controllersNumbers: new[] { 6 }).game;
		GameObject vehicle = gc.controllers[6];
		bed = Make("bed", vehicle.transform);
		door = Make("door", bed.transform);
		truck = vehicle.AddComponent<dumpTruckControllerScript>();
		truck.truckPlatform = bed;
		truck.truckPlatformDoor = door;
		vf = Level.Functionality(out next, out current);
		var dump = vf.dumperTruckFuntionalityObjects;
		inTruck = dump.crushPileInDumperTruck = new[] { Make("pile0", bed.transform), Make("pile1", bed.transform) };
		onGround = dump.crushPileOnGroundDumperTruck = new[] { Make("ground0"), Make("ground1") };
		buttons = dump.dumperTruckControllerButtons = new[] { Make("up"), Make("down") };
		dump.dumperTruckPile = Make("pile", bed.transform);
		dump.dumperTruckParticleSystem = Make("dust");
		dump.updateInfoPanel = true;
		foreach (GameObject g in new[] { onGround[0], onGround[1], buttons[0], buttons[1], dump.dumperTruckParticleSystem }) g.SetActive(false);
		dumpTruckControllerScript.dumperTruckButtonEventPublisher += Pressed;
		Host.Frame();
	}

	/// <summary>
	/// This is the angle in degrees between the bed and a tilt of x about X.
	/// </summary>
	float BedFrom(float x) => Quaternion.Angle(bed.transform.localRotation, Quaternion.Euler(x, 0, 0));

	[Fact]
	public void RaisingTheBedDumpsEachPileThenSwitchesObjectivesAndFreesTheTruck()
	{
		// Being in the area with flag 1 shows both bed buttons, and flag 0 hides them again.
		vf.vehicleInExpectedArea(new[] { 6, 1 });
		Assert.True(buttons[0].activeSelf && buttons[1].activeSelf);

		gc.playerRef.GetComponent<RCC_CarControllerV3>().speed = 30;
		// Raising the bed halts the truck: speed goes to 0, the body becomes kinematic and control
		// 7 hides.
		truck.rotateUp();
		Assert.Equal(0, gc.playerRef.GetComponent<RCC_CarControllerV3>().speed);
		Assert.True(gc.playerRef.GetComponent<Rigidbody>().isKinematic);
		Assert.False(gc.controls[7].activeSelf);
		// Timeline: pile0 is dumped by 2.1 s, and pile1 is still aboard at 4.6 s but gone by 5.1
		// s.
		Host.Run(2.1f);
		Assert.True(!inTruck[0].activeSelf && onGround[0].activeSelf && inTruck[1].activeSelf);
		Host.Run(2.5f);
		Assert.True(inTruck[1].activeSelf);
		Host.Run(0.5f);
		Assert.True(!inTruck[1].activeSelf && onGround[1].activeSelf);
		Assert.False(next.activeSelf);
		// The objective only switches once the bed reaches −48° and the door 90°.
		Host.Run(3);

		Assert.True(BedFrom(-48) < 2 && Quaternion.Angle(door.transform.localRotation, Quaternion.Euler(90, 0, 0)) < 4);
		Assert.True(next.activeSelf && !current.activeSelf && current.GetComponent<bl_MiniMapItem>().isHidden);
		Assert.True(Level.InfoPanelUpdated(gc));
		Assert.False(gc.playerRef.GetComponent<Rigidbody>().isKinematic);
		Assert.True(gc.controls[7].activeSelf);

		vf.vehicleInExpectedArea(new[] { 6, 0 });
		Assert.False(buttons[0].activeSelf || buttons[1].activeSelf);
	}

	[Fact]
	public void LoweringTheBedStopsTheDump()
	{
		truck.rotateUp();
		Host.Run(1.5f);
		float raised = BedFrom(0);

		truck.rotateDown();
		Host.Run(10);

		// Lowering returns the bed to level without dumping, and the truck is freed.
		Assert.True(raised > 10 && BedFrom(0) < 1);
		Assert.True(inTruck[0].activeSelf && !onGround[0].activeSelf);
		Assert.False(next.activeSelf);
		Assert.False(gc.playerRef.GetComponent<Rigidbody>().isKinematic);
		Assert.True(gc.controls[7].activeSelf);
	}

	[Fact]
	public void TutorialHearsTheFirstPressUntilTheListIsEmptied()
	{
		truck.rotateUp();
		truck.rotateDown();
		truck.rotateUp();
		// Down then up again does not fire a second tutorial event.
		Assert.Equal(1, tutorialPresses);

		truck.makingListEmpty();
		truck.rotateUp();
		Assert.Equal(2, tutorialPresses);
	}
}
