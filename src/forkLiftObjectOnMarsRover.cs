using UnityEngine;

/// <summary>
/// Snaps a tagged object onto this spot the first time it touches, once this component has been
/// enabled.
/// </summary>
public class forkLiftObjectOnMarsRover : MonoBehaviour {

	public string colliderToDetect;

	bool amIAwake;
	bool runItOnce = true;
	
	private void OnEnable()
	{

		amIAwake = true;
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void OnTriggerStay(Collider other)
	{

		if (other.gameObject.CompareTag (colliderToDetect) && amIAwake && runItOnce) {
		
			runItOnce = false;

			// Re-parents the object beside this spot and copies its local pose, so it lines up in
			// the same parent.
			other.gameObject.transform.parent = transform.parent;

			other.transform.localPosition = this.transform.localPosition;

			other.transform.localEulerAngles = this.transform.localEulerAngles;

			// Removing the Rigidbody keeps physics from moving the placed object. A joint still
			// holding it to the forks goes first, because the joint needs the Rigidbody.
			if (other.GetComponent<FixedJoint> () != null)
				Destroy (other.GetComponent<FixedJoint> ());
			Destroy (other.GetComponent<Rigidbody> ());

		}
		
	}
}
