using UnityEngine;
using Xunit;

public class CraneTests : VehicleTest
{
	readonly RCC_CarControllerV3 car;
	readonly GameObject body, arm4, feet1, feet2, hook, canvas, driving;
	readonly LogicRopeWithCoil coil;

	public CraneTests()
	{
		car = Player();
		driving = Make("DrivingButtons");
		body = Part("Body");
		arm4 = Part("Arm4");
		feet1 = Part("Feet1");
		feet2 = Part("Feet2");
		// Both feet start raised at local y 0.3, which the feet-button tests measure from.
		feet1.transform.localPosition = feet2.transform.localPosition = new Vector3(1, 0.3f, 0);
		hook = Part("Hook");
		canvas = Make("CraneButtons");
		// All six crane buttons start hidden, so the shown pattern comes only from the controller.
		for (int i = 0; i < 6; i++) Make("CraneButton" + i, canvas.transform).SetActive(false);
		coil = Make("Coil").AddComponent<LogicRopeWithCoil>();
		coil.RopeExtensionSpeed = 2;
		// At 2 units per second, half a second moves the rope from 3 to 4 (out) or 2 (in).
		coil.m_fRopeExtension = 3;
	}

	// craneControllerScript or craneControllerWithoutPhysics, wired alike.
	dynamic Crane(bool withoutPhysics) =>
		Add(withoutPhysics ? typeof(craneControllerWithoutPhysics) : typeof(craneControllerScript), "Crane", c =>
		{
			((Component)c).gameObject.AddComponent<AudioSource>();
			c.player = car.gameObject;
			c.body = body;
			c.arm1 = Part("Arm1");
			c.arm2 = Part("Arm2");
			c.arm3 = Part("Arm3");
			c.arm4 = arm4;
			c.feet1 = feet1;
			c.feet2 = feet2;
			c.hook = hook;
			c.rope = Make("Rope");
			Part("Link", c.rope.transform);
			c.coil = Make("CoilLinks");
			Part("Link", c.coil.transform);
			c.controllerCanvas = canvas;
			c.rccCanvasControllerButtons = new[] { Make("Gas", driving.transform), Make("Steer", driving.transform) };
			c.materialToBeChangeWith = new Material();
			c.bodyTorqueValue = 20;
			c.feetAddForceValue = 10;
		});

	// Which of the panel's buttons show, in order.
	static bool[] Shown(GameObject panel)
	{
		bool[] shown = new bool[panel.transform.childCount];
		for (int i = 0; i < shown.Length; i++) shown[i] = panel.transform.GetChild(i).gameObject.activeSelf;
		return shown;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FeetDownHandOverToCraneButtonsAndFeetUpGiveDrivingBack(bool withoutPhysics)
	{
		dynamic crane = Crane(withoutPhysics);
		AudioSource sound = ((Component)crane).GetComponent<AudioSource>();
		Rigidbody feetBody = feet1.GetComponent<Rigidbody>();
		// A speed of 1.5 stays under the 2 km/h in the speed message, so the feet button is
		// accepted.
		car.speed = 1.5f;
		Host.Frame();

		crane.startOperating(7);
		Assert.Equal(1, sound.playCount);
		Host.Run(1f);
		// Without physics the feet move down from 0.3 over 1 s and end near 0.07–0.08.
		if (withoutPhysics) Assert.InRange(feet1.transform.localPosition.y, 0.069f, 0.0801f);
		else
		{
			Assert.False(feetBody.isKinematic);
			// With physics the feet are released and pushed down at feetAddForceValue 10.
			Assert.Equal(new Vector3(0, -10, 0), feetBody.velocity);
			// The feet are placed low so that stopping finds them down.
			feet1.transform.localPosition = new Vector3(1, 0.1f, 0);
		}
		crane.stopOperating();
		// With the feet down, button 1 hides and the rest show, the driving buttons hide, and the
		// car loses control.
		Assert.Equal(new[] { true, false, true, true, true, true }, Shown(canvas));
		Assert.Equal(new[] { false, false }, Shown(driving));
		Assert.False(car.canControl);

		crane.startOperating(8);
		Assert.Equal(2, sound.playCount);
		Host.Run(1f);
		// Raising takes the feet back up to 0.5–0.55.
		if (withoutPhysics) Assert.InRange(feet1.transform.localPosition.y, 0.5f, 0.551f);
		else
		{
			Assert.Equal(Vector3.zero, feetBody.velocity);
			feet1.transform.localPosition = new Vector3(1, 0.45f, 0);
		}
		crane.stopOperating();
		// With the feet up, buttons 0 and 2 hide, and driving and control return.
		Assert.Equal(new[] { false, true, false, true, true, true }, Shown(canvas));
		Assert.Equal(new[] { true, true }, Shown(driving));
		Assert.True(car.canControl);
	}

	[Theory]
	[InlineData(false, 2f)]
	[InlineData(true, 4f)]
	public void FeetButtonAtTheSpeedLimitShowsTheSpeedMessageAndLowersNothing(bool withoutPhysics, float speed)
	{
		dynamic crane = Crane(withoutPhysics);
		GameControllerScript level = Level();
		car.speed = speed;
		Host.Frame();

		crane.startOperating(7);
		Host.Run(0.5f);
		crane.stopOperating();
		Assert.True(level.objectiveElements[0].activeSelf);
		Assert.Equal("Speed Must Be Lower Than 2 km/h", level.objectiveElements[1].GetComponent<UnityEngine.UI.Text>().text);
		// The feet stay at their starting 0.3 and get no push.
		Assert.Equal(0.3f, feet1.transform.localPosition.y);
		Assert.Equal(Vector3.zero, feet1.GetComponent<Rigidbody>().velocity);
		Assert.True(car.canControl);
	}

	[Theory]
	[InlineData(false, 9, 4f)]
	[InlineData(false, 10, 2f)]
	[InlineData(true, 9, 4f)]
	[InlineData(true, 10, 2f)]
	public void RopeButtonsLetTheRopeOutAndTakeItIn(bool withoutPhysics, int button, float extension)
	{
		dynamic crane = Crane(withoutPhysics);
		Host.Frame();

		crane.startOperating(button);
		Host.Run(0.5f);
		crane.stopOperating();
		Host.Run(0.5f);
		Assert.Equal(extension, coil.m_fRopeExtension, 3);
	}

	[Fact]
	public void BoomSlewsByTurnRateAndExtendsHarderWithTheHookLow()
	{
		dynamic crane = Crane(false);
		Rigidbody boomEnd = arm4.GetComponent<Rigidbody>();
		Host.Frame();

		crane.startOperating(1);
		Host.Run(0.5f);
		// With bodyTorqueValue 20, button 1 turns the body −10° about Y in 0.5 s.
		AssertTurned(new Vector3(0, -10, 0), body);

		crane.startOperating(5);
		Host.Frame();
		Assert.Equal(new Vector3(40 * Time.fixedDeltaTime, 0, 0), boomEnd.velocity);
		hook.transform.localPosition = new Vector3(0, -2, 0);
		Host.Frame();
		// Lowering the hook to y −2 raises the boom's velocity from 40 to 110 times
		// fixedDeltaTime.
		Assert.Equal(new Vector3(110 * Time.fixedDeltaTime, 0, 0), boomEnd.velocity);
	}

	// Arm1 turns about Z in degrees; the sections slide along X.
	[Theory]
	[InlineData(3, "Arm1", 30f, 33f)]
	[InlineData(3, "Arm1", 61f, 61f)]
	[InlineData(4, "Arm1", 30f, 27f)]
	[InlineData(4, "Arm1", 5f, 5f)]
	[InlineData(5, "Arm2", 5f, 5.25f)]
	[InlineData(5, "Arm3", 7.66f, 7.66f)]
	[InlineData(6, "Arm4", 3f, 2.75f)]
	[InlineData(6, "Arm2", 4.61f, 4.61f)]
	public void WithoutPhysicsBoomTurnsAndExtendsWithinItsLimits(int button, string part, float from, float to)
	{
		dynamic crane = Crane(true);
		Transform moved = GameObject.Find(part).transform;
		// Arm1 limits are shown by the rows: up stops at 61° and down at 5°. Arm3 at 7.66 and Arm2
		// at 4.61 are already at their ends.
		if (part == "Arm1") moved.localEulerAngles = new Vector3(0, 0, from);
		else moved.localPosition = new Vector3(from, 0, 0);
		Host.Frame();

		crane.startOperating(button);
		Host.Run(0.5f);
		if (part == "Arm1") AssertTurned(new Vector3(0, 0, to), moved.gameObject);
		else Assert.Equal(to, moved.localPosition.x, 3);
	}
}
