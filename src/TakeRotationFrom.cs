using UnityEngine;

/// <summary>
/// Gives this transform the rotation of rotationFrom when UpdateRotation is called.
/// </summary>
public class TakeRotationFrom : MonoBehaviour {

	public Transform rotationFrom;

	public void UpdateRotation () {
		transform.rotation = rotationFrom.rotation;
	}
}
