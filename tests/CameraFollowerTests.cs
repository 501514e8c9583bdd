using UnityEngine;
using Xunit;

public class CameraFollowerTests : SceneTest
{
	[Fact]
	public void CameraScriptKeepsItsOffsetFromThePlayer()
	{
		GameObject player = Make("Player");
		cameraScript cam = Make("Camera").AddComponent<cameraScript>();
		cam.player = player;
		(cam.x, cam.y, cam.z) = (2, 5, 8);
		player.transform.position = new Vector3(10, 1, 20);
		Host.Frame();
		// The camera holds the player's position minus x, plus y, minus z: (10,1,20) with (2,5,8)
		// gives (8,6,12), and (-4,0,3) gives (-6,5,-5).
		Assert.Equal(new Vector3(8, 6, 12), cam.transform.position);

		player.transform.position = new Vector3(-4, 0, 3);
		Host.Frame();
		Assert.Equal(new Vector3(-6, 5, -5), cam.transform.position);
	}

	[Fact]
	public void FixedPositionCopiesOnlyItsTargetsPosition()
	{
		GameObject target = Make("Target");
		fixedPosition follower = Make("Follower").AddComponent<fixedPosition>();
		follower.toFollowObject = target;
		target.transform.position = new Vector3(3, 4, 5);
		target.transform.eulerAngles = new Vector3(0, 70, 0);
		Host.Frame();

		Assert.Equal(target.transform.position, follower.transform.position);
		// The target is turned 70° about Y, yet the follower keeps the identity rotation, so only
		// position is copied.
		Assert.Equal(Quaternion.identity, follower.transform.rotation);
	}

	[Fact]
	public void FollowScriptStaysLevelAtItsTargetTurnedAQuarter()
	{
		GameObject vehicle = Make("Vehicle");
		FollowScript footprint = Make("Footprint").AddComponent<FollowScript>();
		footprint.followObject(vehicle.transform, false);
		vehicle.transform.position = new Vector3(7, 2, -3);
		vehicle.transform.eulerAngles = new Vector3(15, 30, 5);
		Host.Frame();

		Assert.Equal(vehicle.transform.position, footprint.transform.position);
		// Pitch and roll of the vehicle are dropped and its yaw gains a quarter turn: 30° becomes
		// 120° about Y.
		Assert.Equal(Quaternion.Euler(0, 120, 0), footprint.transform.rotation);
	}

	// x and z of the footprint by vehicle and trailer; an unknown vehicle logs "Error" and keeps the scale.
	[Theory]
	[InlineData(1, false, 15f, 5.1916f)]
	[InlineData(0, true, 10f, 4.4f)]
	[InlineData(1, true, 15f, 4f)]
	[InlineData(2, true, 10f, 4f)]
	[InlineData(3, false, 1f, 1f)]
	[InlineData(-1, true, 1f, 1f)]
	public void FollowObjectSizesTheFootprintBySelectedVehicleAndTrailer(int vehicle, bool trailer, float x, float z)
	{
		PlayerPrefs.SetInt("SelectedVehicle", vehicle);
		FollowScript footprint = Make("Footprint").AddComponent<FollowScript>();
		Transform truck = Make("Truck").transform;

		footprint.followObject(truck, trailer);

		Vector3 scale = footprint.transform.localScale;
		Assert.Equal((x, z), (scale.x, scale.z));
		// A known vehicle flattens the footprint to near-zero height, while an unknown one leaves
		// the whole scale at 1.
		Assert.True(x == 1 ? scale.y == 1 : scale.y < 1e-5f);
		Assert.Equal(x == 1, Host.Log.Contains("Error"));
		// The target is stored even when the vehicle is unknown.
		Assert.Same(truck, footprint.followTransform);
	}

	[Fact]
	public void LookAtDestTurnsSmoothlyOnTheHorizontalAndTurnsItsArrow()
	{
		lookAtDest pointer = Make("Pointer").AddComponent<lookAtDest>();
		pointer.Target = Make("Destination").transform;
		pointer.Target.position = new Vector3(10, 3, 0);
		TakeRotationFrom arrow = Make("Arrow").AddComponent<TakeRotationFrom>();
		arrow.rotationFrom = pointer.transform;
		pointer.ArrowFrom = arrow;

		Host.Frame();
		// The target at (10,3,0) bears 90° with its height ignored, and the first frame turns 0.02
		// × 6 of that, 10.8°.
		Assert.Equal(Quaternion.Euler(0, 90 * 0.02f * 6, 0), pointer.transform.rotation);
		Assert.Equal(pointer.transform.rotation, arrow.transform.rotation);

		Host.Run(3);
		// After 3 more seconds the smoothing has reached the full 90°.
		Assert.Equal(Quaternion.Euler(0, 90, 0), pointer.transform.rotation);
		Assert.Equal(pointer.transform.rotation, arrow.transform.rotation);

		pointer.smooth = false;
		pointer.Target.position = new Vector3(0, 0, -5);
		Host.Frame();
		// With smoothing off, a target behind is faced at once, 180° in one frame.
		Assert.Equal(Quaternion.Euler(0, 180, 0), pointer.transform.rotation);
	}

	[Theory]
	[InlineData(true, true, 0, 0, 1)]
	[InlineData(true, false, 1, 0, 0)]
	[InlineData(false, true, 0, 1, 0)]
	public void ImageSliderSwingsAroundItsStartByASineOnTheChosenAxis(bool horizontal, bool alongZ, float x, float y, float z)
	{
		imageSlider slider = Make("Hint").AddComponent<imageSlider>();
		(slider.directionH, slider.directionZ, slider.sliderSpeed, slider.sliderLimit) = (horizontal, alongZ, Mathf.PI, 2);
		Vector3 start = new Vector3(1, 2, 3);
		slider.transform.position = start;

		// The axis is z for horizontal along Z, x for horizontal only, and y for vertical.
		Vector3 swing = new Vector3(x, y, z) * 2;

		// Offset is 2·sin(π·t), which is +2 at t = 0.5 s and −2 at t = 1.5 s.
		Host.Run(0.5f);
		Assert.True(Vector3.Distance(start + swing, slider.transform.position) < 1e-3f);
		Host.Run(1f);
		Assert.True(Vector3.Distance(start - swing, slider.transform.position) < 1e-3f);
	}
}
