/*
 * Makes an object track a target each frame, taking the target's position and only its yaw plus a
 * quarter turn. followObject sets the target and picks a flat scale from the SelectedVehicle
 * preference, with separate sizes for trailers.
 */
using UnityEngine;

public class FollowScript : MonoBehaviour
{
    public Transform followTransform;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (followTransform != null)
        {
            transform.position = followTransform.position;
            // Pitch and roll are dropped so the object stays level while turning with the target.
            transform.eulerAngles = new Vector3(0f, followTransform.eulerAngles.y + 90f, 0f);
        }
    }

    public void followObject(Transform toFollow, bool isTrailer)
    {
        followTransform = toFollow;
        if (isTrailer != true)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so case 0 applies then. Values
            // outside 0–2 only log and keep the current scale.
            switch (PlayerPrefs.GetInt("SelectedVehicle"))
            {
                case 0:
                    // The near-zero Y scale flattens the object into a thin footprint.
                    transform.localScale = new Vector3(15, 0.000001f, 5.1916f);
                    break;

                case 1:
                    transform.localScale = new Vector3(15, 0.000001f, 5.1916f);
                    break;

                case 2:
                    transform.localScale = new Vector3(15, 0.000001f, 5.1916f);
                    break;
                default:
                    Debug.Log("Error");
                    break;
            }
        }
        else
        {
            switch (PlayerPrefs.GetInt("SelectedVehicle"))
            {
                case 0:
                    transform.localScale = new Vector3(10, 0.000001f, 4.4f);
                    break;

                case 1:
                    transform.localScale = new Vector3(15, 0.000001f, 4f);
                    break;

                case 2:
                    transform.localScale = new Vector3(10, 0.0000001f, 4f);
                    break;
                default:
                    Debug.Log("Error");
                    break;
            }
        }
    }
}
