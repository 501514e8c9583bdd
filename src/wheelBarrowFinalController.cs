using UnityEngine;

/// <summary>
/// The wheelbarrow's tip button: pressing raises wheelBarrowButtonPublisher with true, releasing with false.
/// </summary>
public class wheelBarrowFinalController : MonoBehaviour {

	public delegate void wheelBarrowButtonHandler (bool rotationStatus);
	public static event wheelBarrowButtonHandler wheelBarrowButtonPublisher;

	public void rotationStart () {
		if (wheelBarrowButtonPublisher != null)
			wheelBarrowButtonPublisher (true);
	}

	public void rotationEnd () {
		if (wheelBarrowButtonPublisher != null)
			wheelBarrowButtonPublisher (false);
	}
}
