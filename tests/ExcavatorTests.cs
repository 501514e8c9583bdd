using System;
using UnityEngine;
using Xunit;

public class ExcavatorTests : VehicleTest
{
	readonly RCC_CarControllerV3 car;
	readonly GameObject body, arm, foreArm, bucket, track;

	public ExcavatorTests()
	{
		car = Player();
		body = Part("Body");
		arm = Part("Arm");
		Part("ArmMesh", arm.transform);
		foreArm = Part("ForeArm");
		bucket = Part("Bucket");
		Part("BucketMesh", bucket.transform);
		track = Part("Track");
	}

	// excavatorControllerScript or excavatorControllerWithoutPhysics, wired alike.
	dynamic Excavator(bool withoutPhysics) =>
		Add(withoutPhysics ? typeof(excavatorControllerWithoutPhysics) : typeof(excavatorControllerScript), "Controller", c =>
		{
			c.player = car.gameObject;
			c.excavatorBody = body;
			c.excavatorArm = arm;
			c.excavatorForeArm = foreArm;
			c.excavatorBucket = bucket;
			c.excavatorTrack = track;
			c.toBeChangeWith = new Material();
			// The version without physics has no torque values, so none are set.
			if (withoutPhysics) return;
			c.excavatorBodyTorqueValue = 1;
			c.excavatorArmTorqueValue = 3;
			c.excavatorForeArmTorqueValue = 5;
			c.excavatorBucketTorqueValue = 7;
		});

	[Theory]
	[InlineData(1, 0, 0f, -20f)]
	[InlineData(2, 0, 0f, 20f)]
	[InlineData(3, 1, -3f, 0f)]
	[InlineData(4, 1, 3f, 0f)]
	[InlineData(5, 3, -7f, 0f)]
	[InlineData(6, 3, 7f, 0f)]
	[InlineData(7, 2, 5f, 0f)]
	[InlineData(8, 2, -5f, 0f)]
	public void ButtonTorquesItsPartAndFreezesTheOthers(int button, int driven, float x, float y)
	{
		dynamic excavator = Excavator(false);
		GameObject[] parts = { body, arm, foreArm, bucket };
		Host.Frame();

		excavator.startRotating(button);
		Host.Frame();
		for (int i = 0; i < parts.Length; i++)
		{
			Rigidbody rb = parts[i].GetComponent<Rigidbody>();
			Assert.False(rb.isKinematic);
			// Arm, forearm and bucket turn at their torque values 3, 5 and 7 times fixedDeltaTime.
			// The body row uses 20.
			Assert.Equal(i == driven ? new Vector3(x, y, 0) * Time.fixedDeltaTime : Vector3.zero, rb.angularVelocity);
			// The idle body is frozen on Y and the other idle parts on X.
			Assert.Equal(i == driven ? RigidbodyConstraints.None
				: i == 0 ? RigidbodyConstraints.FreezeRotationY : RigidbodyConstraints.FreezeRotationX, rb.constraints);
		}
	}

	[Theory]
	[InlineData(false, 5)]
	[InlineData(true, 6)]
	public void BucketUpPast20DegreesRaisesItsEventOncePerPressAndThePileDropsOnlyFromALoadedBucket(bool withoutPhysics, int button)
	{
		dynamic excavator = Excavator(withoutPhysics);
		GameObject carried = Make("BucketPile"), dust = Make("Dust"), pile = Make("Pile"), dropPoint = Make("DropPoint");
		dust.SetActive(false);
		dropPoint.transform.position = new Vector3(4, 0, 2);
		Make("Vehicles").AddComponent<vehiclesFuntionalityControllerScript>().excavatorFunctionalityObjects =
			new vehiclesFuntionalityControllerScript.excavatorFunctionality
			{
				crushPileExcavatorBucket = carried,
				crushPileToInstantiate = pile,
				crushPileInstantiationPoint = dropPoint.transform,
				excavatorParticleSystem = dust
			};
		Host.Frame();

		// At −10° the bucket is not yet past 20°, so nothing drops.
		bucket.transform.localEulerAngles = new Vector3(-10, 0, 0);
		excavator.startRotating(button);
		Host.Frame();
		Assert.Null(GameObject.Find("Pile(Clone)"));

		bucket.transform.localEulerAngles = new Vector3(-25, 0, 0);
		Host.Frame();
		// At −25° one pile appears at the drop point, dust starts and the bucket's pile hides.
		GameObject dropped = GameObject.Find("Pile(Clone)");
		Assert.Equal(dropPoint.transform.position, dropped.transform.position);
		Assert.True(dust.activeSelf);
		Assert.False(carried.activeSelf);

		// Each drop is renamed so that Find only sees clones made after it.
		dropped.name = "Dropped";
		carried.SetActive(true);
		// Reloading while the button is still held gives no second drop. The event needs a new
		// press.
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("Pile(Clone)"));

		excavator.stopRotating();
		excavator.startRotating(button);
		Host.Frame();
		dropped = GameObject.Find("Pile(Clone)");
		Assert.NotNull(dropped);
		dropped.name = "Dropped";

		excavator.stopRotating();
		excavator.startRotating(button);
		Host.Frame();
		// The previous drop emptied the bucket, so a third press drops nothing.
		Assert.Null(GameObject.Find("Pile(Clone)"));
	}

	[Theory]
	[InlineData(false, 3f, 1, 0f, -0.01f)]
	[InlineData(false, 3f, -1, 0f, 0.01f)]
	[InlineData(false, 2f, 1, 0f, 0f)]
	[InlineData(true, 3f, 1, 0.01f, 0f)]
	[InlineData(true, 3f, -1, -0.01f, 0f)]
	public void TrackScrollsByDirectionAboveSpeed2(bool withoutPhysics, float speed, int direction, float x, float y)
	{
		Excavator(withoutPhysics);
		car.speed = speed;
		car.direction = direction;
		Host.Frame();

		Vector2 offset = track.GetComponent<Renderer>().material.mainTextureOffset;
		// Physics scrolls y against the direction and no-physics scrolls x with it, 0.01 per
		// frame. A speed of exactly 2 does not scroll.
		Assert.Equal(x, offset.x, 5);
		Assert.Equal(y, offset.y, 5);
	}

	// past: how far along the turn's axis the part is past its limit (0: no limit).
	[Theory]
	[InlineData(false, 1, "Body", 0f, -10f, 0f, 0f)]
	[InlineData(false, 2, "Body", 0f, 10f, 0f, 0f)]
	[InlineData(false, 3, "Arm", 5f, 0f, 0f, 20f)]
	[InlineData(false, 4, "Arm", -5f, 0f, 0f, 30f)]
	[InlineData(false, 5, "Bucket", 10f, 0f, 0f, 120f)]
	[InlineData(false, 6, "Bucket", -10f, 0f, 0f, 40f)]
	[InlineData(false, 7, "ForeArm", 7.5f, 0f, 0f, 35f)]
	[InlineData(false, 8, "ForeArm", -7.5f, 0f, 0f, 100f)]
	[InlineData(true, 1, "Body", 0f, 0f, -10f, 0f)]
	[InlineData(true, 2, "Body", 0f, 0f, 10f, 0f)]
	[InlineData(true, 3, "Arm", 5f, 0f, 0f, 20f)]
	[InlineData(true, 4, "Arm", -5f, 0f, 0f, 30f)]
	[InlineData(true, 5, "Claw", 0f, 10f, 0f, 120f)]
	[InlineData(true, 6, "Claw", 0f, -10f, 0f, 40f)]
	public void TurningControllerTurnsTheHeldPartWithinItsLimit(bool scrapYard, int button, string part, float x, float y, float z, float past)
	{
		dynamic excavator = scrapYard ? ScrapYard() : Excavator(true);
		GameObject[] moved = part == "Claw"
			? Array.ConvertAll(new[] { 1, 2, 3, 4, 5 }, i => GameObject.Find("Claw" + i))
			: new[] { GameObject.Find(part) };
		// Child 0 of the arm is ArmMesh.
		Renderer[] renderers = Array.ConvertAll(new[] { body, arm, arm.transform.GetChild(0).gameObject, foreArm }, p => p.GetComponent<Renderer>());
		Material[] own = Array.ConvertAll(renderers, r => r.material);
		Host.Frame();

		excavator.startRotating(button);
		Host.Run(0.5f);
		Vector3 turn = new Vector3(x, y, z);
		foreach (GameObject m in moved) AssertTurned(turn, m);
		if (past != 0)
		{
			// The part is set past its limit, and holding the button must not move it further.
			foreach (GameObject m in moved) m.transform.localEulerAngles = turn.normalized * past;
			Host.Run(0.5f);
			foreach (GameObject m in moved) AssertTurned(turn.normalized * past, m);
		}

		excavator.stopRotating();
		// After stopping, each renderer has its own material back.
		Assert.Equal(own, Array.ConvertAll(renderers, r => r.material));
	}

	excavatorScrapYardController ScrapYard() => Add<excavatorScrapYardController>("ScrapYard", c =>
	{
		c.player = car.gameObject;
		c.excavatorBody = body;
		c.excavatorArm = arm;
		c.excavatorForeArm = foreArm;
		c.clawParent = Part("Claws");
		c.claw1 = Make("Claw1", c.clawParent.transform);
		c.claw2 = Make("Claw2", c.clawParent.transform);
		c.claw3 = Make("Claw3", c.clawParent.transform);
		c.claw4 = Make("Claw4", c.clawParent.transform);
		c.claw5 = Make("Claw5", c.clawParent.transform);
		c.excavatorTrack = track;
		c.toBeChangeWith = new Material();
	});

	[Fact]
	public void LimiterContactFreesTheForeArmUnderTheRaisedArmUntilExit()
	{
		dynamic excavator = Excavator(false);
		excavatorLimitingRotation limiter = Make("Limiter").AddComponent<excavatorLimitingRotation>();
		limiter.excavatorController = ((Component)excavator).gameObject;
		GameObject stop = Make("Stop");
		stop.tag = "excavatroLimitingRotation";
		Host.Frame();
		excavator.startRotating(3);
		AssertContactFrees(limiter, "OnCollisionStay", bucket, stop, foreArm.GetComponent<Rigidbody>(), RigidbodyConstraints.FreezeRotationX);
	}

	[Fact]
	public void ResetPutsTheExcavatorOnItsMarker()
	{
		resetExcavator reset = Make("Reset").AddComponent<resetExcavator>();
		reset.excavator = body.transform;
		reset.positionToChangeWith = Make("Marker").transform;
		reset.positionToChangeWith.position = new Vector3(5, 1, -3);
		reset.positionToChangeWith.rotation = Quaternion.Euler(0, 90, 0);
		body.transform.position = new Vector3(40, 9, 7);
		body.transform.rotation = Quaternion.Euler(20, 0, 80);

		// Both the position and the rotation are taken from the marker.
		reset.resetPosition();
		Assert.Equal(new Vector3(5, 1, -3), body.transform.position);
		AssertTurned(new Vector3(0, 90, 0), body);
	}
}
