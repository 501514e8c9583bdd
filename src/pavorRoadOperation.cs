/*
 * Repaints a damaged road patch the first time the paver distributor passes over it, and shrinks
 * the paver's crushed-stone pile. On entry the patch swaps to a second material whose alpha offset
 * runs from 0.45 down to zero before the original returns, while a parallel coroutine trims the
 * pile. A static counter shared by every patch counts finished patches and decides which
 * objectives appear.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// This scrip shows indication on Road when Pavor rotor passess on it.
/// Damaged Highway is slowly replaced with Repaired Highway.
/// </summary>
public class pavorRoadOperation : MonoBehaviour {

	[Header(" --- Crush Pile In Pavor ----- ")]
	public GameObject crushPileInPavor;

	[Header(" --- Material To Change With --")]
	public Material materialToChangeWith;
	Material orignalMaterial;
	bool isDone;
	[Header(" --- level Specific tasks --- ")]
	public static int pilesDone;
	public int numberOfPatches;
	public int [] afterWhenToActivateObjective;
	public GameObject[] toActivateObjective;
	public GameObject[] toDeactivateObjects;
	void OnLevelWasLoaded (int level){
		// Without this reset, the static count would carry over into a newly loaded level.
		pilesDone = 0;
	}
	void OnTriggerEnter(Collider other){

		if (other.gameObject.CompareTag ("PavorDistributor") && !isDone) {
			orignalMaterial = GetComponent <MeshRenderer> ().material;
			GetComponent <MeshRenderer> ().material = materialToChangeWith;
			GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (0.45f, 0));
			GetComponent <MeshRenderer> ().enabled = true;
			StartCoroutine (startChangingOffset ());
			StartCoroutine (startChangingPileSize ());
			isDone = true;
			pilesDone++;
			for (int i = 0, j = afterWhenToActivateObjective.Length; i < j; i++) {
				// Thresholds and objectives pair by index: with afterWhenToActivateObjective {3,
				// 6}, the third finished patch activates toActivateObjective[0] and the sixth
				// activates toActivateObjective[1].
				if (pilesDone == afterWhenToActivateObjective[i]) {
					toActivateObjective [i].SetActive (true);
				}
			}
			for (int i = 0, j = toDeactivateObjects.Length; i < j; i++) {
				toDeactivateObjects [i].SetActive (false);
			}
		}
	}
	IEnumerator startChangingOffset(){
		while (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x > 0) {
			// Steps of 0.03 per frame take the offset from 0.45 to zero in about 15 frames.
			GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x - 0.03f, 0));
			yield return null;
		}
		GetComponent <MeshRenderer> ().material = orignalMaterial;
	}
	IEnumerator startChangingPileSize(){
		float tempSize = crushPileInPavor.transform.localScale.x - 0.005f;
		// x drops by 0.001 a frame until it has fallen by 0.005, about five frames, after which
		// the pile sinks 0.08.
		while (crushPileInPavor.transform.localScale.x > tempSize) {
			crushPileInPavor.transform.localScale = new Vector3 (crushPileInPavor.transform.localScale.x - 0.001f,
				crushPileInPavor.transform.localScale.y - 0.001f,
				crushPileInPavor.transform.localScale.z - 0.004f);
			yield return null;
		}
		crushPileInPavor.transform.localPosition = new Vector3 (crushPileInPavor.transform.localPosition.x,
			crushPileInPavor.transform.localPosition.y - 0.08f,
			crushPileInPavor.transform.localPosition.z);
	}
}
