/*
 * Tests the mixer drum's spin-band progress and the swipe torque input on a story level. In that
 * level controller 5 is the mixer and controller 0 takes over afterwards. The constructor wires
 * the drum, its steering wheel, slider, progress image and objective objects, then runs one frame
 * so the script starts with every field set. Swipe sends a Began touch and an Ended touch on
 * successive frames, and SwipeDetectorTests reuses it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MixerTests : SceneTest
{
	readonly GameControllerScript gc;
	readonly mixerControllerScript mixer;
	readonly Rigidbody drum, wheel;
	readonly GameObject root, next, previous;

	public MixerTests()
	{
		gc = StoryLevel.Build(controllersNumbers: new[] { 5, 0 }).game;
		root = Make("mixerControls");
		GameObject drumObject = gc.controllersScripts[5];
		drumObject.transform.SetParent(root.transform, false);
		drum = drumObject.AddComponent<Rigidbody>();
		mixer = drumObject.GetComponent<mixerControllerScript>();
		wheel = gc.mixerSteeringWheel.AddComponent<Rigidbody>();
		mixer.steeringWheel = wheel.gameObject;
		mixer.mixerRPMSlider = Make("rpm").AddComponent<Slider>();
		mixer.progressImageParent = Make("progress");
		mixer.mixerProgressImage = Make("fill", mixer.progressImageParent.transform).AddComponent<Image>();
		mixer.progressImageParent.SetActive(false);
		mixer.topMenu = Make("topMenu");
		mixer.rccControls = Make("rccControls");
		mixer.rccControls.SetActive(false);
		mixer.activateNextObjective = true;
		mixer.nextObjective = next = Make("next");
		next.SetActive(false);
		mixer.previousObjective = previous = Make("previous");
		previous.AddComponent<bl_MiniMapItem>();
		Host.Frame();
	}

	/// <summary>
	/// The mix counts as complete once the game's player reference has moved to controller 0.
	/// </summary>
	bool Completed => gc.playerRef == gc.controllers[0];

	[Theory]
	[InlineData(true, 4)]
	[InlineData(false, 16)]
	public void SpinningInTheBandCompletesTheMixAndHandsOver(bool onX, float seconds)
	{
		mixer.x = onX;
		// Both rows spin at magnitude 5, the value the slider must show: -5 about x in one row, +5
		// about z in the other.
		drum.angularVelocity = onX ? new Vector3(-5, 0, 0) : new Vector3(0, 0, 5);
		// Runs to 0.2 s short of the required time (4 s on x, 16 s on z), then 0.4 s more, so
		// completion must fall inside that window.
		Host.Run(seconds - 0.2f);
		Assert.False(Completed);
		Assert.True(mixer.progressImageParent.activeSelf);
		Assert.Equal(5, mixer.mixerRPMSlider.value);

		Host.Run(0.4f);

		Assert.True(Completed);
		Assert.True(next.activeSelf && !previous.activeSelf && previous.GetComponent<bl_MiniMapItem>().isHidden);
		Assert.True(mixer.rccControls.activeSelf && gc.controls[5].activeSelf);
		Assert.False(root.activeSelf);
	}

	[Fact]
	public void LeavingTheBandResetsTheProgress()
	{
		mixer.x = true;
		// A spin of 5 is inside the band and 9 is outside it. One frame at 9 hides the progress.
		drum.angularVelocity = new Vector3(5, 0, 0);
		Host.Run(3);
		drum.angularVelocity = new Vector3(9, 0, 0);
		Host.Frame();
		Assert.False(mixer.progressImageParent.activeSelf);

		drum.angularVelocity = new Vector3(5, 0, 0);
		Host.Run(3);

		Assert.False(Completed);
		// The two 3 s stretches together exceed the 4 s that completes the mix on x. So the mix
		// not being complete, plus a fill of only about 0.15, show that the first stretch was
		// dropped.
		Assert.InRange(mixer.mixerProgressImage.fillAmount, 0.14f, 0.16f);
	}

	[Fact]
	public void OnlyARightSwipeAddsTorqueToMixerAndWheel()
	{
		// A right-to-left swipe must leave the drum still. Left-to-right spins the drum positive
		// about y and the wheel negative about z.
		Swipe(300, 100);
		Assert.Equal(Vector3.zero, drum.angularVelocity);

		Swipe(100, 300);
		Assert.True(drum.angularVelocity.y > 0 && wheel.angularVelocity.z < 0);
	}

	internal static void Swipe(float fromX, float toX)
	{
		Host.Touches.Add(new Touch { position = new Vector2(fromX, 200), phase = TouchPhase.Began });
		Host.Frame();
		Host.Touches[0] = new Touch { position = new Vector2(toX, 210), phase = TouchPhase.Ended };
		Host.Frame();
		// Clearing the list leaves no touch on later frames, so each call is one gesture.
		Host.Touches.Clear();
	}
}

public class SwipeDetectorTests : SceneTest
{
	[Theory]
	[InlineData(-4.5f, "red")]
	[InlineData(-4f, "black")]
	public void ShowsTheSpinRateRedBelowMinusFour(float spin, string colour)
	{
		GameObject body = Make("mixer");
		Rigidbody rb = body.AddComponent<Rigidbody>();
		SwipeDetector swipe = body.AddComponent<SwipeDetector>();
		swipe.speedText = Make("speed").AddComponent<Text>();
		rb.angularVelocity = new Vector3(0, 0, spin);

		Host.Frame();

		// The text is the negated z rate, red only below -4. At -4.5 it shows 4.5 in red; at -4 it
		// shows 4 in black.
		Assert.Equal((-spin).ToString(), swipe.speedText.text);
		Assert.Equal(colour == "red" ? Color.red : Color.black, swipe.speedText.color);
	}

	[Fact]
	public void OnlyARightSwipeAddsTorqueToBodyAndWheel()
	{
		GameObject body = Make("mixer");
		Rigidbody rb = body.AddComponent<Rigidbody>();
		SwipeDetector swipe = body.AddComponent<SwipeDetector>();
		swipe.speedText = Make("speed").AddComponent<Text>();
		swipe.maxSwipeTime = 1;
		swipe.steeringWheel = Make("wheel");
		Rigidbody wheel = swipe.steeringWheel.AddComponent<Rigidbody>();

		MixerTests.Swipe(300, 100);
		Assert.Equal(Vector3.zero, rb.angularVelocity);

		MixerTests.Swipe(100, 300);
		// The standalone detector turns its body negative about z, where the mixer's drum turned
		// about y.
		Assert.True(rb.angularVelocity.z < 0 && wheel.angularVelocity.z < 0);
	}
}
