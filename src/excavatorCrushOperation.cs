/*
 * Handles both ends of the excavator pile task, with the role set per instance. A pile source
 * (isPileToPick) shrinks and fills the bucket when the bucket stays inside it tilted far enough. A
 * drop target with a child model counts pile objects that enter it, grows the child and drives a
 * progress image. The bucketIsFull flag on vehiclesFuntionalityControllerScript links the two:
 * scooping sets it, and both handlers do nothing while it is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class excavatorCrushOperation : MonoBehaviour {

	vehiclesFuntionalityControllerScript vehiclesFuntionalityInstance;
	int triggerCount;
	Vector3 initialRotation;
	Vector3 dynamicRotation;
	int collisionCount;

	[Header(" --- Pile Drops To Complete Task, Will be Used By PileToDrop --- ")]
	public float totalNumberOfCollisionCounts;
	/// <summary>
	/// Static, so every instance adds to one task-wide total; each instance's Start resets it to
	/// zero.
	/// </summary>
	public static float pilesCollisionCount;

	[Header(" ---- Progress Images ---- ")]
	public GameObject backgroundImage;
	public Image imageToShowProgress;

	[Header("---- Bucket Fill Image --- ")]

	public GameObject bucketFillImage;

	public bool isPileToPick;

	void Start () {

		vehiclesFuntionalityInstance = FindObjectOfType<vehiclesFuntionalityControllerScript> ();

		pilesCollisionCount = 0;

	}

	void deactivateParticleSystem(){

		vehiclesFuntionalityInstance.excavatorFunctionalityObjects.excavatorParticleSystem.SetActive (false);
	}

	private void OnTriggerEnter(Collider other)
	{

		initialRotation.x = other.transform.localRotation.x;

		if (transform.childCount == 0) {
		
			return;
		}

		if (other.gameObject.CompareTag ("excavatorCrushPile") && !vehiclesFuntionalityControllerScript.excavatorFunctionality.bucketIsFull) {

			bucketFillImage.SetActive (false);

			vehiclesFuntionalityInstance.excavatorFunctionalityObjects.excavatorParticleSystem.SetActive (true);
			Invoke ("deactivateParticleSystem", 3);
			backgroundImage.SetActive (true);

			collisionCount++;
			pilesCollisionCount++;

			// Fraction of the task done: with 10 needed and 3 counted, 3/10*100/100 gives 0.3.
			imageToShowProgress.fillAmount = (pilesCollisionCount / totalNumberOfCollisionCounts * 100f) / 100f;

			print ("----------------- " + ((pilesCollisionCount / totalNumberOfCollisionCounts * 100f) / 100f));

			// collisionCount is this instance's own tally. When it reaches the total, the child is
			// set to 1.2 scale and the bar is hidden; otherwise the child grows by 0.2 to 0.4 in x
			// and y.
			if (collisionCount == totalNumberOfCollisionCounts) {

				transform.GetChild (0).transform.localScale = new Vector3 (1.2f,1.2f,1.2f);
				backgroundImage.SetActive (false);
				imageToShowProgress.fillAmount = 0;
				Destroy (other.gameObject);
			} else {

				transform.GetChild (0).transform.localScale = new Vector3 (transform.GetChild(0).localScale.x+Random.Range (0.2f, 0.4f), transform.GetChild(0).localScale.y+Random.Range (0.2f, 0.4f), 1);
				Destroy (other.gameObject);
			}

			if (pilesCollisionCount == totalNumberOfCollisionCounts) {

				vehiclesFuntionalityInstance.taskCompleted ();
			}
		
		}

	}

	private void OnTriggerStay(Collider other)
	{

		if (!isPileToPick) {
			
			return;
		}

		if (other.gameObject.CompareTag ("excavatorBucket") && !vehiclesFuntionalityControllerScript.excavatorFunctionality.bucketIsFull) {

			dynamicRotation.x = other.transform.localRotation.x;

			print ("dynamic rotation " + dynamicRotation.x );
			// localRotation.x is the quaternion's x component, which lies between -1 and 1; it is
			// not an angle in degrees.
			if (Mathf.Abs (dynamicRotation.x) > 0.6f) {

				triggerCount++;
			
				vehiclesFuntionalityInstance.excavatorFunctionalityObjects.excavatorParticleSystem.SetActive (true);
				Invoke ("deactivateParticleSystem", 3);

				// The third scoop from this pile hides it, and each earlier one shrinks it by 0.1
				// in x and y.
				if (triggerCount == 3) {

					transform.localScale = new Vector3 (0, 0, 0);
					this.gameObject.SetActive (false);
				} else {
					transform.localScale = new Vector3 (transform.localScale.x-0.1f, transform.localScale.y-0.1f, transform.localScale.z);
				}
				vehiclesFuntionalityInstance.excavatorFunctionalityObjects.crushPileExcavatorBucket.SetActive (true);
				vehiclesFuntionalityControllerScript.excavatorFunctionality.bucketIsFull = true;
				bucketFillImage.SetActive (true);
			} 

						
		}
	}

}
