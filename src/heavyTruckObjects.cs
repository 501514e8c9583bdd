/*
 * Fixes a tagged object onto a truck slot when it enters this trigger, then moves the objective
 * chain on. Start makes the listed bodies kinematic. A matching entry strips the object's joint
 * and physics, parents it beside this trigger and snaps it to this trigger's local pose. A slot
 * with objectToActivate set only reveals the next slot. A slot without it finishes the task: it
 * swaps objectives, may change player and update the info panel, and releases the kinematic bodies
 * ten seconds later.
 */
using UnityEngine;

public class heavyTruckObjects : MonoBehaviour {
	[Header(" -- Tag To Detect -- ")]
	public string tagName;

	[Header(" Next Objective point On Truck, For Last One Keep It Null ")]
	public GameObject objectToActivate;

	GameControllerScript gameManager;
	[Header(" GameObjectives , Assign For Last Objective On Truck ")]
	public GameObject nextObjective;
	public GameObject previousObjective;

	[Header("Iskinematics Objects, Assign For Last Objective On Truck")]
	public GameObject[] iskinematicsObjects;

	[Header("Update Info Panel, Assign For Last Objective On Truck")]
	public bool updateInfoPanel;
	public int infoPanelImageNumber;

	[Header(" --- Should Info Panel be Poped Up --- ")]
	public bool isInfoPanelToPopedup;

	[Header(" ---- Objects To Deactivate ---- ")]
	public bool isObjectsToDeactivate;
	public GameObject[]  objectsToDeactivate;

	[Header(" --- Activate New Player --- ")]
	public bool activateNewPlayer;

	FixedJoint objectToLiftFixedJoint;
	// Use this for initialization
	void Start () {
		gameManager = FindObjectOfType<GameControllerScript> ();
	
		for (int i = 0, j = iskinematicsObjects.Length; i < j; i++) {
			iskinematicsObjects [i].GetComponent <Rigidbody> ().isKinematic = true;
		}
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag (tagName)) {
			// Retagging stops this slot, or any other slot looking for the same tag, from taking
			// the object a second time.
			other.gameObject.tag = "Untagged";
			if (other.GetComponent <FixedJoint> () != null) {
				objectToLiftFixedJoint = other.gameObject.GetComponent <FixedJoint> ();
				Destroy (objectToLiftFixedJoint);
			}
			Destroy (other.gameObject.GetComponent <Rigidbody> ());
			other.gameObject.transform.parent = gameObject.transform.parent;
			other.GetComponent <Collider> ().enabled = false;
			if (objectToActivate == null) {
				if (activateNewPlayer) {
					gameManager.changingPlayer ();
				}
				previousObjective.GetComponent<bl_MiniMapItem>().HideItem();
				previousObjective.SetActive(false);
				// The bodies held kinematic since Start are released by disableIsKinematics ten
				// seconds from now.
				Invoke ("disableIsKinematics", 10f);
				if (nextObjective != null) {
					nextObjective.SetActive (true);
				}
				if (updateInfoPanel) {
					gameManager.infoPanelObjects.gameIncompleteImages [infoPanelImageNumber].SetActive (false);
				}
			} else {
				objectToActivate.SetActive (true);
			}
			if (isObjectsToDeactivate) {
				for (int i = 0, j = objectsToDeactivate.Length; i < j; i++) {
					objectsToDeactivate [i].SetActive (false);
				}
			}
			if (isInfoPanelToPopedup) {
				gameManager.infoPanelActivationObjectiveComplete ();
			}

			// Both now share one parent, so copying local position and rotation places the object
			// exactly on this slot.
			other.transform.localPosition = transform.localPosition;
			other.transform.localRotation = transform.localRotation;
		}
	}
	void disableIsKinematics(){
		for (int i = 0, j = iskinematicsObjects.Length; i < j; i++) {
			iskinematicsObjects [i].GetComponent <Rigidbody> ().isKinematic = false;
		}
	}
}
