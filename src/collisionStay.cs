/*
 * Times how long an object with the given tag stays inside this trigger. Once that time passes
 * stayTimeInCollider, it runs its actions a single time: activating and deactivating the listed
 * objects, and optionally destroying itself after selfTerminateAfter seconds. Leaving resets the
 * count.
 */
using UnityEngine;

public class collisionStay : MonoBehaviour {

	[Header(" ----- Tag To Be Detected ------ ")]
	public string tagToBeDetected;
	[Header(" --- Stay Time In The Collider --")]
	public float stayTimeInCollider;
	[Header(" --- Objects To Be Activated --- ")]
	public bool isObjectsBeActivated;
	public GameObject[] objectsToBeActivated;
	[Header(" -- Objects To Be Deactivated -- ")]
	public bool isObjectsToBeDeactivated;
	public GameObject[] objectsToBeDeactivated;
	[Header(" -------- Self Terminaiton ----- ")]
	public bool isSelfTerminated;
	public float selfTerminateAfter;

	private float timer;
	/// <summary>
	/// Starts at -1 so that the first stay event is counted, whatever its time.
	/// </summary>
	private float lastStayTime = -1f;
	private bool runOnce;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerStay (Collider other) {
		if (other.gameObject.CompareTag(tagToBeDetected) && lastStayTime != Time.time) {
			// Adds deltaTime once per step, however many tagged colliders stay inside.
			lastStayTime = Time.time;
			timer += Time.deltaTime;
			// With stayTimeInCollider 3 and a 0.02 s step, this fires on the first step at which
			// the summed time is past 3 seconds.
			if (timer > stayTimeInCollider) {
				timer = 0f;
				if (!runOnce) {
					runOnce = true;
					if (isObjectsBeActivated) {
						for (int i = 0; i < objectsToBeActivated.Length; i++) {
							objectsToBeActivated [i].SetActive (true);
						}
					}
					if (isObjectsToBeDeactivated) {
						for (int i = 0; i < objectsToBeDeactivated.Length; i++) {
							objectsToBeDeactivated [i].SetActive (false);
						}
					}
					if (isSelfTerminated) {
						Destroy (gameObject, selfTerminateAfter);
					}
				}
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.CompareTag(tagToBeDetected)) {
			// Any tagged collider leaving resets the count, even if another tagged one is still
			// inside.
			timer=0f;
		}
	}
}
