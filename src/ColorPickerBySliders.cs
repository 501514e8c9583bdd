/*
 * Builds an opaque colour every frame from three slider values, one per red, green and blue
 * channel.
 */
using UnityEngine;

public class ColorPickerBySliders : MonoBehaviour {

	public Color color;
	public UnityEngine.UI.Slider redSlider;
	public UnityEngine.UI.Slider greenSlider;
	public UnityEngine.UI.Slider blueSlider;

	public void Update () {
		// Colour channels run from 0 to 1, so this only reads as intended when each slider spans
		// that range.
		color = new Color( redSlider.value,greenSlider.value,blueSlider.value );
	}
}
