using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Vehicle scenes, built as the scene holds them.
/// </summary>
public abstract class VehicleTest : SceneTest
{
	/// <summary>Adds the script with its fields wired before its Awake, as the scene holds them.</summary>
	protected static T Add<T>(string name, Action<T> wire) where T : Component =>
		(T)Add(typeof(T), name, script => wire((T)script));

	protected static Component Add(Type type, string name, Action<dynamic> wire)
	{
		GameObject go = Make(name);
		// The object is inactive, so the script's Awake waits for SetActive(true) below, after
		// wire has set its fields.
		go.SetActive(false);
		Component script = go.AddComponent(type);
		wire(script);
		go.SetActive(true);
		return script;
	}

	/// <summary>A moving part: a kinematic body wearing its own textured material.</summary>
	protected static GameObject Part(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Rigidbody>().isKinematic = true;
		// The part has its own textured material, so a swap to the outline can be checked to carry
		// that texture.
		go.AddComponent<MeshRenderer>().material = new Material { mainTexture = new Texture2D() };
		return go;
	}

	protected static RCC_CarControllerV3 Player() => Make("Player").AddComponent<RCC_CarControllerV3>();

	/// <summary>The level's controller, idle, with its objective panel (0) and text (1).</summary>
	protected static GameControllerScript Level() => Add<GameControllerScript>("GameManager", g =>
	{
		g.isFreeRoam = true;
		g.vehicleSelectionPanel = Make("VehicleSelection");
		g.currentState = GameControllerScript.GameState.isGamePlay;
		GameObject text = Make("ObjectiveText");
		text.AddComponent<Text>();
		g.objectiveElements = new[] { Make("ObjectivePanel"), text };
	});

	/// <summary>Another object's contact changes nothing; contact frees the part, exit holds it again.</summary>
	protected static void AssertContactFrees(Component limiter, string contact, GameObject stranger, GameObject stop, Rigidbody part, RigidbodyConstraints held)
	{
		// The order matters: the stranger's contact comes first, then the stop's contact frees the
		// part, then its exit holds the part again.
		foreach ((string message, GameObject other, RigidbodyConstraints expected) in new[]
			{ (contact, stranger, held), (contact, stop, RigidbodyConstraints.None), ("OnCollisionExit", stop, held) })
		{
			limiter.SendMessage(message, new Collision(other));
			Host.Frame();
			Assert.Equal(expected, part.constraints);
		}
	}

	/// <summary>The part's local pose is that rotation (forward and up agree).</summary>
	protected static void AssertTurned(Vector3 localEuler, GameObject part)
	{
		// Both forward and up are compared, because Euler angles are not unique: -61 and 299 give
		// the same pose. The tolerance is 0.05 degrees.
		foreach (Vector3 axis in new[] { Vector3.forward, Vector3.up })
			Assert.True(Vector3.Angle(Quaternion.Euler(localEuler) * axis, part.transform.localRotation * axis) < 0.05f,
				part.name + " is at " + part.transform.localEulerAngles);
	}
}

public class BulldozerTests : VehicleTest
{
	readonly RCC_CarControllerV3 car;
	readonly GameObject arm, cup;
	readonly Material outline = new Material();

	public BulldozerTests()
	{
		car = Player();
		arm = Part("Arm");
		cup = Part("Cup");
	}

	bullDozerController Dozer() => Add<bullDozerController>("Controller", c =>
	{
		c.player = car.gameObject;
		c.bullDozerArm = arm;
		c.bullDozerCup = cup;
		c.bullDozerArmTorqueValue = 100;
		c.bullDozerCupTorqueValue = 50;
		c.toBeChangeWith = outline;
	});

	[Fact]
	public void HeldArmButtonBelowSpeed5DrivesTheOutlinedArmAndReleaseReportsOncePerButton()
	{
		bullDozerController dozer = Dozer();
		int raised = 0;
		bullDozerController.bullDozerButtonEventPublisher += () => raised++;
		Material armOwn = arm.GetComponent<Renderer>().material, cupOwn = cup.GetComponent<Renderer>().material;
		Rigidbody armBody = arm.GetComponent<Rigidbody>(), cupBody = cup.GetComponent<Rigidbody>();
		Host.Frame();

		// A speed of 5 keeps the arm kinematic, so the arm moves only below 5.
		car.speed = 5;
		dozer.startRotating(1);
		Host.Frame();
		Assert.True(armBody.isKinematic);
		Assert.Same(outline, arm.GetComponent<Renderer>().material);
		Assert.Same(armOwn.mainTexture, outline.mainTexture);

		car.speed = 4;
		Host.Frame();
		Assert.False(armBody.isKinematic);
		Assert.False(cupBody.isKinematic);
		// The arm gets -100 * 0.02 = -2 on x after one fixed step of torque.
		Assert.Equal(new Vector3(-100 * Time.fixedDeltaTime, 0, 0), armBody.angularVelocity);
		Assert.Equal(RigidbodyConstraints.FreezeRotationZ, cupBody.constraints);

		dozer.stopRotating();
		Assert.Same(armOwn, arm.GetComponent<Renderer>().material);
		dozer.startRotating(1);
		dozer.stopRotating();
		dozer.startRotating(3);
		Assert.Same(outline, cup.GetComponent<Renderer>().material);
		dozer.stopRotating();
		Assert.Same(cupOwn, cup.GetComponent<Renderer>().material);
		// Three releases over two distinct buttons give two reports.
		Assert.Equal(2, raised);
	}

	[Theory]
	[InlineData(1f, 0f, true)]
	[InlineData(0f, 1f, true)]
	[InlineData(0f, 0f, false)]
	public void GasOrBrakeFreezesArmAndBucketAtTheNextCheck(float gas, float brake, bool frozen)
	{
		bullDozerController dozer = Dozer();
		Host.Frame();
		dozer.startRotating(3);
		Host.Frame();
		dozer.stopRotating();
		car.gasInput = gas;
		car.brakeInput = brake;

		// The check runs at 5 s: at 4.9 s nothing is frozen yet, and by 5.1 s it is.
		Host.Run(4.9f);
		Assert.False(cup.GetComponent<Rigidbody>().isKinematic);
		Host.Run(0.2f);
		foreach (GameObject part in new[] { arm, cup })
		{
			Assert.Equal(frozen, part.GetComponent<Rigidbody>().isKinematic);
			Assert.Equal(frozen, part.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.FreezeRotationZ);
		}
	}

	[Fact]
	public void LimiterFollowsItsMarkerAndBucketContactFreesTheBucketUntilItLeaves()
	{
		bullDozerController dozer = Dozer();
		GameObject marker = Make("Marker");
		marker.transform.position = new Vector3(1, 2, 3);
		marker.transform.rotation = Quaternion.Euler(0, 30, 0);
		bullDozerLimitingRotation limiter = Make("Limiter").AddComponent<bullDozerLimitingRotation>();
		limiter.limitingRotationPosition = marker.transform;
		limiter.bulldozerController = dozer.gameObject;
		cup.tag = "bullDozerCup";
		Host.Frame();
		// On a frame, the limiter copies its marker's position and rotation.
		Assert.Equal(marker.transform.position, limiter.transform.position);
		Assert.Equal(marker.transform.rotation, limiter.transform.rotation);

		dozer.startRotating(2);
		AssertContactFrees(limiter, "OnCollisionEnter", arm, cup, cup.GetComponent<Rigidbody>(), RigidbodyConstraints.FreezeRotationZ);
	}

	[Theory]
	[InlineData(1, false, -1, -61f)]
	[InlineData(2, false, 1, 40f)]
	[InlineData(3, true, 1, 40f)]
	[InlineData(4, true, -1, -61f)]
	public void WithoutPhysicsHeldButtonTurnsItsPartByTorqueTimesTimeUntilPastItsLimit(int button, bool bucket, int sign, float pastLimit)
	{
		bullDozerControllerWithoutPhysics dozer = Add<bullDozerControllerWithoutPhysics>("Controller", c =>
		{
			c.player = car.gameObject;
			c.bullDozerArm = arm;
			c.bullDozerCup = cup;
			c.armDownLimit = 0.3f;
			c.toBeChangeWith = outline;
		});
		GameObject part = bucket ? cup : arm;
		Host.Frame();

		dozer.startRotating(button);
		Host.Run(1f);
		// One second held turns the part 10 degrees. Buttons 1 and 4 turn it negatively, 2 and 3
		// positively. Buttons 1 and 2 drive the arm, 3 and 4 the bucket.
		AssertTurned(new Vector3(sign * 10f, 0, 0), part);
		part.transform.localEulerAngles = new Vector3(pastLimit, 0, 0);
		Host.Run(0.5f);
		// Past its limit the part stays put, where 0.5 s more would otherwise add 5 degrees.
		AssertTurned(new Vector3(pastLimit, 0, 0), part);
	}
}
