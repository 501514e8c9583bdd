/*
 * Checks small helper components one at a time in a simulated scene. Each test adds a component,
 * sets its public fields, advances the host by frames or seconds, and reads back colours, mesh
 * data, GUI labels, active flags or transforms. Timing checks bracket each deadline with one run
 * just short of it and one just past it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperScriptTests : SceneTest
{
	[Fact]
	public void ColorPickerMakesAnOpaqueColourFromItsSliders()
	{
		GameObject picker = Make("Picker");
		ColorPickerBySliders colour = picker.AddComponent<ColorPickerBySliders>();
		(colour.redSlider, colour.greenSlider, colour.blueSlider) = (picker.AddComponent<Slider>(), picker.AddComponent<Slider>(), picker.AddComponent<Slider>());
		(colour.redSlider.value, colour.greenSlider.value, colour.blueSlider.value) = (0.2f, 0.4f, 0.6f);

		Host.Frame();

		// The expected colour takes the red, green and blue slider values in that order, with
		// alpha 1.
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), colour.color);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ReverseNormalsFlipsNormalsAndWindingOfEverySubmeshAndGivesTheColliderTheMesh(bool withCollider)
	{
		GameObject dome = Make("Dome");
		// Two submeshes show that the flip is applied to each one. Every triangle swaps its first
		// two indices, so 0,1,2 becomes 1,0,2 and 4,5,6 becomes 5,4,6, and every normal is
		// negated.
		Mesh mesh = new Mesh { normals = new[] { Vector3.up, Vector3.forward }, subMeshCount = 2 };
		mesh.SetTriangles(new[] { 0, 1, 2, 2, 1, 3 }, 0);
		mesh.SetTriangles(new[] { 4, 5, 6 }, 1);
		dome.AddComponent<MeshFilter>().mesh = mesh;
		// Running with and without a MeshCollider covers objects that have no collider.
		MeshCollider collider = withCollider ? dome.AddComponent<MeshCollider>() : null;
		dome.AddComponent<ReverseNormals>();

		Host.Frame();

		Assert.Equal(new[] { Vector3.down, Vector3.back }, mesh.normals);
		Assert.Equal(new[] { 1, 0, 2, 1, 2, 3 }, mesh.GetTriangles(0));
		Assert.Equal(new[] { 5, 4, 6 }, mesh.GetTriangles(1));
		if (withCollider) Assert.Same(mesh, collider.sharedMesh);
	}

	[Fact]
	public void FpsShowsTheFrameRateAndPauseAtAnotherTimeScale()
	{
		Make("FPS").AddComponent<fps>();

		// At normal time scale the label shows the frame rate; once the scale is 0.5, it reads
		// Pause after another 1.2 seconds.
		Host.Run(0.2f);
		Assert.Equal("FPS :50", GUI.lastLabel);

		Time.timeScale = 0.5f;
		Host.Run(1.2f);
		Assert.Equal("Pause", GUI.lastLabel);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DeactivatorSwitchesItselfOffAfterItsDelayOnEachEnable(bool extras)
	{
		GameObject popup = Make("Popup"), extra = Make("Extra");
		popup.SetActive(false);
		deactivator off = popup.AddComponent<deactivator>();
		(off.deativateAfter, off.deactivateExtraObjects, off.extraObjectes) = (2, extras, new[] { extra.transform });

		// Two rounds show that the delay restarts on each enable. The popup is still active at 1.9
		// seconds and off by 2.1, and the extra object is switched off only when extras is set.
		for (int shown = 0; shown < 2; shown++)
		{
			popup.SetActive(true);
			extra.SetActive(true);
			Host.Run(1.9f);
			Assert.True(popup.activeSelf);
			Host.Run(0.2f);
			Assert.False(popup.activeSelf);
			Assert.Equal(!extras, extra.activeSelf);
		}
	}

	[Fact]
	public void SkipTaskActivatorShowsItsPanelFiveMinutesAfterEachEnableForTwo()
	{
		GameObject holder = Make("Skip"), panel = Make("Skip Panel");
		holder.SetActive(false);
		panel.SetActive(false);
		holder.AddComponent<skipTaskActivator>().panelToActivate = panel;

		for (int enabled = 0; enabled < 2; enabled++)
		{
			holder.SetActive(true);
			// Runs use one-second steps. The panel appears between 299 and 301 seconds after
			// enabling and hides between 419 and 421, so it stays up for about two minutes.
			Host.Run(299, 1);
			Assert.False(panel.activeSelf);
			Host.Run(2, 1);
			Assert.True(panel.activeSelf);
			Host.Run(118, 1);
			Assert.True(panel.activeSelf);
			Host.Run(2, 1);
			Assert.False(panel.activeSelf);
			holder.SetActive(false);
		}
	}

	[Fact]
	public void PackageResetPutsItsObjectBackWhereItStarted()
	{
		GameObject package = Make("Package", Make("Truck").transform);
		package.transform.localPosition = new Vector3(1, 2, 3);
		package.transform.localEulerAngles = new Vector3(0, 45, 0);
		packageReset reset = Make("Reset").AddComponent<packageReset>();
		reset.objectToReset = package;
		// The start pose is taken during this frame, before the object is moved away below.
		Host.Frame();
		package.transform.localPosition = new Vector3(5, 0, 9);
		package.transform.localEulerAngles = new Vector3(30, 10, 80);

		reset.resetPackage();

		Assert.Equal(new Vector3(1, 2, 3), package.transform.localPosition);
		// Rotation is compared as a quaternion because Euler angles read back need not equal the
		// angles that were set.
		Assert.Equal(Quaternion.Euler(0, 45, 0), package.transform.localRotation);
	}
}
