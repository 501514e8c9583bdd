/*
 * Each time the object is enabled, it switches itself off after a delay, and can also switch off
 * the listed extra objects.
 */
using UnityEngine;

public class deactivator : MonoBehaviour {

	public float deativateAfter;
	public bool deactivateExtraObjects;
	public Transform[] extraObjectes;
	void OnEnable () {
	
		// Invoke finds the method by its name, so renaming disableObject breaks this without a
		// compile error.
		Invoke ("disableObject", deativateAfter);
	}
	void disableObject(){
		gameObject.SetActive (false);
		if (deactivateExtraObjects) {
			for (int i = 0; i < extraObjectes.Length; i++) {
				extraObjectes [i].gameObject.SetActive (false);
			}
		}
	}
}
