/*
 * Keeps a limiter body locked to a target transform every frame. It reports touches by a
 * "bullDozerCup"-tagged collider to the bulldozer controller through SendMessage, sending 1 when
 * contact starts and 2 when it ends.
 */
using UnityEngine;

public class bullDozerLimitingRotation : MonoBehaviour {

    public Transform limitingRotationPosition;
    public GameObject bulldozerController;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.position = limitingRotationPosition.position;
        transform.rotation = limitingRotationPosition.rotation;
		
	}

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.CompareTag("bullDozerCup"))
        {
            bulldozerController.SendMessage("collisionTookPlace", 1);
        }
    }

    void OnCollisionExit(Collision other)
    {
        if(other.gameObject.CompareTag("bullDozerCup"))
        {
            bulldozerController.SendMessage("collisionTookPlace", 2);
        }
    }
}
