/*
 * Tests the two wheelbarrow controllers and the wheelbarrow's dump sequence. WheelBarrowTests
 * drives a tilt-controlled barrow and an RCC barrow on a bare rigidbody and checks when it is
 * frozen, along with its speed, heading, body angle and drag over time. WheelBarrowDumpTests
 * builds a story level with the barrow as controller 2 and hangs piles, ground piles, a button and
 * dust on it. It then checks that emptying in the area drops the piles, advances objectives, hands
 * control on after the last one and runs once per visit, and that the tip button lifts and resets
 * the pile.
 */
using UnityEngine;
using Xunit;

public class WheelBarrowTests : SceneTest
{
	readonly GameObject player;
	readonly Rigidbody rb;

	public WheelBarrowTests()
	{
		player = Make("wheelBarrow");
		rb = player.AddComponent<Rigidbody>();
	}

	[Fact]
	public void HeldTiltPushesOnlyWhileTiltedAndEasesBackLevelOnRelease()
	{
		wheelBarrowController barrow = player.AddComponent<wheelBarrowController>();
		barrow.player = player;
		barrow.body = Make("body", player.transform);
		barrow.wheel = Make("wheel", player.transform);
		Make("tilt").AddComponent<TiltControl>();
		// A sideways tilt of 0.3 is fed in through TiltControl; the heading check below depends on
		// it.
		Host.Acceleration = new Vector3(0.3f, 0, 0);
		Host.Frame();

		// Movement without held rotation leaves the barrow kinematic and at rest.
		barrow.movementStart(1);
		Host.Frame();
		Assert.True(rb.isKinematic);
		Assert.Equal(Vector3.zero, rb.velocity);

		barrow.rotationStart(1);
		// Half a second of held rotation tilts the barrow 15 to 20 degrees, frees it and drives it
		// at speed 2 along its forward axis.
		Host.Run(0.5f);
		Assert.InRange(player.transform.eulerAngles.x, 15, 20);
		Assert.InRange(player.transform.eulerAngles.y, 10, 36);
		Assert.False(rb.isKinematic);
		Assert.Equal(2, rb.velocity.magnitude, 3);
		Assert.True(Vector3.Dot(rb.velocity, player.transform.forward) > 1.9f);
		float heading = player.transform.eulerAngles.y;
		// movementStart(2) reverses the drive: still about speed 2, but against forward.
		barrow.movementStart(2);
		Host.Frame();
		Assert.True(Vector3.Dot(rb.velocity, player.transform.forward) < -1.9f);

		barrow.movementStop();
		barrow.rotationEnd();
		// One second after both releases the barrow is frozen again, level to within 0.01 in
		// forward.y, and on the same heading to within half a degree.
		Host.Run(1);

		Assert.True(rb.isKinematic);
		Assert.InRange(player.transform.forward.y, -0.01f, 0.01f);
		Assert.InRange(player.transform.eulerAngles.y, heading - 0.5f, heading + 0.5f);
	}

	wheelBarrowControllerRCC RaisableBarrow(out GameObject[] buttons)
	{
		// The RCC barrow starts frozen with a drag of 0.05, the value the later checks expect it
		// to return to.
		rb.isKinematic = true;
		rb.drag = 0.05f;
		wheelBarrowControllerRCC barrow = player.AddComponent<wheelBarrowControllerRCC>();
		barrow.player = player;
		barrow.body = Make("body", player.transform);
		barrow.rccCanvasButtons = buttons = new[] { Make("gas"), Make("brake") };
		// The gas and brake buttons start hidden so raising the body can be seen to show them.
		foreach (GameObject b in buttons) b.SetActive(false);
		Host.Frame();
		return barrow;
	}

	[Fact]
	public void RccBarrowRaisesTheBodyAndOnReleaseDragsThenFreezes()
	{
		wheelBarrowControllerRCC barrow = RaisableBarrow(out GameObject[] buttons);

		barrow.rotationStart();
		Host.Run(1);
		Assert.True(buttons[0].activeSelf && buttons[1].activeSelf && !rb.isKinematic);
		// After one second of raising, the body sits between 7 and 8 degrees and the barrow is
		// free.
		Assert.InRange(barrow.body.transform.localEulerAngles.x, 7, 8);

		barrow.rotationEnd();
		Assert.False(buttons[0].activeSelf || buttons[1].activeSelf);
		// Releasing hides both buttons and snaps the body back to 0 at once.
		Assert.Equal(0, barrow.body.transform.localEulerAngles.x);
		// Timeline after release: at 1.02 s drag is 5 and the barrow is still free, and by 3.02 s
		// drag is back at 0.05 and the barrow is frozen.
		Host.Run(1.02f);
		Assert.Equal(5, rb.drag);
		Assert.False(rb.isKinematic);
		Host.Run(2);

		Assert.Equal(0.05f, rb.drag);
		Assert.True(rb.isKinematic);
	}

	[Fact]
	public void RccBarrowRaisedAgainGetsItsDragBackButIsNotFrozen()
	{
		wheelBarrowControllerRCC barrow = RaisableBarrow(out _);
		barrow.rotationStart();
		barrow.rotationEnd();
		Host.Run(1.5f);

		// Raising again 1.5 s after a release still restores drag 0.05 by the end, but leaves the
		// barrow unfrozen.
		barrow.rotationStart();
		Host.Run(2);

		Assert.Equal(0.05f, rb.drag);
		Assert.False(rb.isKinematic);
	}
}

public class WheelBarrowDumpTests : SceneTest
{
	readonly GameControllerScript gc;
	readonly vehiclesFuntionalityControllerScript vf;
	readonly vehiclesFuntionalityControllerScript.wheelBarrowFunctionality w;
	readonly GameObject next, current;

	public WheelBarrowDumpTests()
	{
		// With controllers 2 then 0, the barrow is gc.controllers[2], and a later test expects
		// control to pass to gc.controllers[0].
		gc = StoryLevel.Build(controllersNumbers: new[] { 2, 0 }).game;
		vf = Level.Functionality(out next, out current);
		w = vf.wheelBarrowFunctionalityObjects;
		GameObject barrow = w.wheelBarrowPlayer = gc.controllers[2];
		w.wheelBarrowChasis = Make("chasis", barrow.transform);
		w.wheelBarrowPile = Make("pile", w.wheelBarrowChasis.transform);
		// This rest rotation is the one the tip test expects the pile to return to.
		w.wheelBarrowPile.transform.localEulerAngles = new Vector3(-90, 180, 0);
		w.crushPileInWheelBarrow = new[] { Make("load0", w.wheelBarrowPile.transform), Make("load1", w.wheelBarrowPile.transform) };
		w.crushPileOnGround = new GameObject[4];
		// Two loads ride in the pile, and four hidden ground piles start as children of the
		// barrow; a dump shows them and detaches them to the scene root.
		for (int i = 0; i < 4; i++) (w.crushPileOnGround[i] = Make("ground" + i, barrow.transform)).SetActive(false);
		(w.wheelBarrowMakeEmptyButton = Make("emptyButton")).SetActive(false);
		(w.wheelBarrowParticleSystem = Make("dust")).SetActive(false);
		Host.Frame();
	}

	Rigidbody Barrow => w.wheelBarrowPlayer.GetComponent<Rigidbody>();

	[Fact]
	public void EmptyingInTheAreaDropsBothPilesThenShowsTheNextObjectiveAndFreesTheBarrow()
	{
		// {2, 1} reports the wheelbarrow entering the area, which shows the empty button.
		vf.vehicleInExpectedArea(new[] { 2, 1 });
		Assert.True(w.wheelBarrowMakeEmptyButton.activeSelf);

		vf.wheelBarrowStartOperation();
		Assert.False(w.wheelBarrowMakeEmptyButton.activeSelf || gc.controls[7].activeSelf);
		Assert.True(Barrow.isKinematic);
		// By 4.1 s each load is hidden, its ground pile is shown at the root and the panel is
		// updated. Two seconds later the objectives switch, the old one is hidden on the minimap,
		// the barrow is freed and controls[7] returns.
		Host.Run(4.1f);
		for (int i = 0; i < 2; i++)
			Assert.True(!w.crushPileInWheelBarrow[i].activeSelf && w.crushPileOnGround[i].activeSelf && w.crushPileOnGround[i].transform.parent == null);
		Assert.True(Level.InfoPanelUpdated(gc));
		Host.Run(2);

		Assert.True(next.activeSelf && !current.activeSelf && current.GetComponent<bl_MiniMapItem>().isHidden);
		Assert.False(Barrow.isKinematic);
		Assert.True(gc.controls[7].activeSelf);
		Assert.Same(w.wheelBarrowPlayer, gc.playerRef);
	}

	[Fact]
	public void EmptyingAfterTheLastObjectiveHandsTheVehicleOver()
	{
		vf.vehicleInExpectedArea(new[] { 2, 1 });
		vf.wheelBarrowStartOperation();
		// Each dump gets a full 6.1 s. The second reaches ground pile 3 and, after the last
		// objective, makes controller 0 the player.
		Host.Run(6.1f);

		vf.wheelBarrowStartOperation();
		Host.Run(6.1f);

		Assert.Same(gc.controllers[0], gc.playerRef);
		Assert.True(w.crushPileOnGround[3].activeSelf);
	}

	[Fact]
	public void EmptyingRunsOnceUntilLeavingTheAreaReArmsIt()
	{
		w.useDifferentObjectives = false;
		vf.vehicleInExpectedArea(new[] { 2, 1 });
		vf.wheelBarrowStartOperation();
		// The second tap during the running dump adds nothing: at 4.1 s numberOfTimesEmptied is 2,
		// one for each load.
		vf.wheelBarrowStartOperation();
		Host.Run(4.1f);
		Assert.Equal(2, w.numberOfTimesEmptied);

		// Reporting the barrow leaving hides the button and re-arms emptying, so the next tap
		// takes the count from 2 to 4.
		vf.vehicleInExpectedArea(new[] { 2, 0 });
		Assert.False(w.wheelBarrowMakeEmptyButton.activeSelf);
		vf.wheelBarrowStartOperation();
		Host.Run(4.1f);

		Assert.Equal(4, w.numberOfTimesEmptied);

		// Every ground pile used: the next visit's tap drops nothing and leaves the barrow free.
		vf.vehicleInExpectedArea(new[] { 2, 0 });
		vf.vehicleInExpectedArea(new[] { 2, 1 });
		vf.wheelBarrowStartOperation();
		Host.Frame();
		Assert.Equal(4, w.numberOfTimesEmptied);
		Assert.False(Barrow.isKinematic);
		Assert.True(gc.controls[7].activeSelf);
	}

	[Fact]
	public void TipButtonLiftsThePileWhileHeldAndSetsItBackOnRelease()
	{
		wheelBarrowFinalController tip = Make("tipButton").AddComponent<wheelBarrowFinalController>();
		Quaternion rest = Quaternion.Euler(-90, 180, 0);

		// Held for one second, the pile turns from -90 to about -100 on x; one frame after release
		// it is back at rest to within 0.1 degrees.
		tip.rotationStart();
		Host.Run(1);
		Assert.True(Quaternion.Angle(w.wheelBarrowPile.transform.localRotation, Quaternion.Euler(-100, 180, 0)) < 1);

		tip.rotationEnd();
		Host.Frame();
		Assert.True(Quaternion.Angle(w.wheelBarrowPile.transform.localRotation, rest) < 0.1f);
	}
}
