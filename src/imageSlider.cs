/*
 * Oscillates the object around its start position by sliderLimit * sin(time * sliderSpeed), a
 * swing of ±sliderLimit repeating every 2π/sliderSpeed seconds. With directionH set it moves on z
 * if directionZ is set and otherwise on x; without directionH it moves on y.
 */
using UnityEngine;

public class imageSlider : MonoBehaviour {


	[Header(" ---- Horizontal Movement ---- ")]
	public bool directionH;
	public bool directionX;
	public bool directionZ;

	[Header(" ---- Vertical Movement ------ ")]
	public bool directionV;

	[Header(" -------- Sliding Speed -------")]
	public float sliderSpeed;

	[Header(" -------- Sliding Limit ------ ")]
	public float sliderLimit;

	private Vector3 startPosition;

	void Start()
	{
		startPosition = transform.position;
	}

	// Update is called once per frame

	void LateUpdate () {

		if (directionH) {

			Vector3 temp = startPosition;

			if (directionZ) {

				temp.z += sliderLimit * Mathf.Sin (Time.time * sliderSpeed);
			}

			else {
				
				temp.x += sliderLimit * Mathf.Sin (Time.time * sliderSpeed);
			}



			transform.position = temp;

		} else {

			
			Vector3 temp = startPosition;
			temp.y += sliderLimit * Mathf.Sin(Time.time * sliderSpeed);
			transform.position = temp;

		}


	}
}
