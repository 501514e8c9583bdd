using UnityEngine;

/// <summary>
/// A vehicle's indicators, front lights and sounds, worked by the game controller's buttons.
/// </summary>
public class LightController : MonoBehaviour {

	public GameObject leftIndicator;
	public GameObject rightIndicator;
	public GameObject frontLights;

	public AudioSource reverseSound;
	public AudioSource brakeSound;
	public AudioSource wiperSound;
	public AudioSource hornSound;
	public AudioSource radioChatter;
	public AudioSource parkSound;

	// Toggles the left indicator and switches the right one off.
	public void leftIndOn () {
		leftIndicator.SetActive (!leftIndicator.activeSelf);
		rightIndicator.SetActive (false);
	}

	// Toggles the right indicator and switches the left one off.
	public void rightIndOn () {
		rightIndicator.SetActive (!rightIndicator.activeSelf);
		leftIndicator.SetActive (false);
	}

	// Both on, or both off when both already are.
	public void doubleIndicators () {
		bool on = !(leftIndicator.activeSelf && rightIndicator.activeSelf);
		leftIndicator.SetActive (on);
		rightIndicator.SetActive (on);
	}

	public void frontLightsToggle () {
		frontLights.SetActive (!frontLights.activeSelf);
	}

	public void playReverseSound () {
		reverseSound.Play ();
	}

	public void playBrakeSound () {
		brakeSound.Play ();
	}

	public void playWiperSound () {
		wiperSound.Play ();
	}

	public void playHornSound () {
		hornSound.Play ();
	}

	public void playRadioChatter () {
		radioChatter.Play ();
	}

	public void playParkSound () {
		parkSound.Play ();
	}
}
