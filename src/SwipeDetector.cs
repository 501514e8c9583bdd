/*
 * Shows the rigidbody's spin speed on screen and turns a quick, mostly level right swipe into
 * torque on this body and on the steering wheel. Only the first touch is read, and its start
 * position and time are kept in fields between frames.
 */
using UnityEngine;
using UnityEngine.UI;


public class SwipeDetector : MonoBehaviour {

    public float comfortZoneHorizontalSwipe = 100f;
	public float minSwipeDistance = 5.0f;
	public float startTime;
	public Vector2 startPos;
	public float maxSwipeTime;
	public Text speedText;
	Rigidbody rigidBody;
	public GameObject steeringWheel;

	// Use this for initialization
	void Start () {
		rigidBody = GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The text shows the absolute z spin, but it turns red only when the spin is below -4,
		// meaning faster than 4 in the negative direction.
		if (rigidBody.angularVelocity.z < -4f) {
			speedText.color = Color.red;
			speedText.text = Mathf.Abs(rigidBody.angularVelocity.z).ToString ();
		} else {
			speedText.color = Color.black;
			speedText.text = Mathf.Abs(rigidBody.angularVelocity.z).ToString ();
		}
			
		if (Input.touchCount > 0)   {
			Touch touch = Input.GetTouch(0);
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				startTime = Time.time;
				break;
			case TouchPhase.Ended:
				float swipeTime = Time.time - startTime;
				float swipeDistance = (touch.position - startPos).magnitude;
				// Example: a swipe from (100,200) to (300,230) drifts 30 vertically and covers
				// about 202 pixels, so it passes if it lasts under maxSwipeTime.
				if ((Mathf.Abs(touch.position.y - startPos.y) < comfortZoneHorizontalSwipe) &&
					swipeTime < maxSwipeTime &&
					swipeDistance > minSwipeDistance) {
					// Only rightward swipes push; a leftward swipe passes the checks but does
					// nothing.
					if (Mathf.Sign(touch.position.x - startPos.x) > 0)
					{
						GetComponent<Rigidbody> ().AddTorque (Vector3.back * 10f);
						steeringWheel.GetComponent<Rigidbody> ().AddRelativeTorque (Vector3.back * 20f);
					}
				}
				break;
			}
		}
	}
}
