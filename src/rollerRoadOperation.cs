/*
 * Marks a broken road patch as rolled the first time an object with the detected tag passes over
 * it, and moves a shared progress bar forward. Each patch swaps to a second material and slides
 * its alpha offset from zero to -0.45. It then restores the original material and disables its own
 * collider. A static counter shared by all patches sets the fill amount, and reaching
 * numberOfPatches activates the next objective, updates the info panel and hides the bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// This script is used to show effect after the Roller passess on the broken road patch.
/// Shows and Progress in percentage with the image.
/// </summary>
public class rollerRoadOperation : MonoBehaviour {

	[Header(" ---- To Change With Material ---- ")]
	public Material toChangeWith;
	Material tempMaterial;

	[Header(" --- Number Of Patches Till Objective Complete --- ")]
	public static float progress;
	public float numberOfPatches;
	[Header(" --- Next Objective --- ")]
	public GameObject toActivateObjective;
	[Header(" --- Tag To Be Detected --- ")]
	public string tagToBeDetected;
	[Header(" ---- Images To Show Progress -- ")]
	public GameObject backgroundImage;
	public Image imageToShowProgress;

	public int infoPanelImageNumber;
	[Header(" --- Should Info Panel be Poped Up --- ")]
	public bool isInfoPanelToPopedup;
	GameControllerScript gameManagerScript;

	Vector3 currentPosition;
	Vector3 dynamicPosition;
	bool isDone;

	bool startOperation = true;

	[Header(" --- Will Info Panel Be Activated ---- ")]
	public bool updateInfoPanel = true;
	void OnEnable () {
		// The bar appears three seconds after enabling. The background check keeps later calls
		// from zeroing a bar that is already showing.
		Invoke ("activateProgressBar", 3f);
		gameManagerScript = FindObjectOfType<GameControllerScript> ();
	}
	void OnLevelWasLoaded(int level){
		progress = 0;
	}
	void activateProgressBar()
	{
		if (!backgroundImage.activeSelf) {
			backgroundImage.SetActive (true);
			imageToShowProgress.fillAmount = 0;
			imageToShowProgress.gameObject.SetActive (true);

		}
	}

	void OnTriggerEnter(Collider other){

		if (other.gameObject.CompareTag(tagToBeDetected) && !isDone) {
			tempMaterial = GetComponent <MeshRenderer> ().material;
			GetComponent <MeshRenderer> ().material = toChangeWith;
			GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (0, 0));
			GetComponent <MeshRenderer> ().enabled = true;
			currentPosition = other.transform.position;
			StartCoroutine (changeOffsetValue ());
			isDone = true;
			progress++;
			// The *100/100 cancels out, leaving progress over numberOfPatches: 3 of 12 patches
			// gives a fill of 0.25.
			imageToShowProgress.fillAmount = progress/numberOfPatches*100/100;
			// With a whole-number numberOfPatches, this float equality holds, because progress
			// grows in steps of exactly one.
			if (progress == numberOfPatches) {
				toActivateObjective.SetActive (true);
				if (updateInfoPanel) {
					gameManagerScript.infoPanelObjects.gameIncompleteImages [infoPanelImageNumber].SetActive (false);
				}
				if (isInfoPanelToPopedup) {
					gameManagerScript.infoPanelActivationObjectiveComplete();
				}
				backgroundImage.SetActive (false);
				imageToShowProgress.fillAmount = 0;
				imageToShowProgress.gameObject.SetActive (false);
			}
		}
	}
	IEnumerator changeOffsetValue(){
		// At 0.01 per frame, the offset passes -0.45 after about 45 frames.
		while (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x > -0.45f) {
			GetComponent <MeshRenderer> ().material.SetTextureOffset ("_Alpha", new Vector2 (GetComponent <MeshRenderer> ().material.GetTextureOffset ("_Alpha").x - 0.01f,0));
			yield return null;
		}
		GetComponent <MeshRenderer> ().material = tempMaterial;
		GetComponent <Collider> ().enabled = false;
		}
}
