/*
 * When a collider with the chosen tag enters, runs optional steps in a fixed order: activate
 * objects, deactivate objects, switch the RCC camera, then destroy itself after a delay. Each step
 * runs only when its flag is set.
 */
using UnityEngine;

public class colliderCollisionOperation : MonoBehaviour {

    [Header (" --- Object Tag To Look For --- ")]
    public string gameObjectTag; 
    //
    // variables to to activate Controller Objects 
    //
    [Header (" --- Objects To Activate --- ")]
    public bool isObjectsToActivate;
    public GameObject[] objectsToActivate;

    //
    // variables to deactivate Controller Objects 
    //
    [Header (" --- Objects To Deactivate --- ")]
    public bool isObjectsToDeactivate;
    public GameObject[] objectsToDeactivate;
    
    //
    // Variables For Camera Manager Script
    //
    [Header (" --- Orbit Camera Activator --- ")]
    public bool isActivateOrbitCamera;
    public RCC_Camera rccCameraManager;

    [Header (" --- Self Termination --- ")]
    public bool shouldITerminateMyself;
    
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag(gameObjectTag))
		{

            //
            // Setting Controller Objects 
            //
            if(isObjectsToActivate)
		    {
			    for (int i=0,j=objectsToActivate.Length; i<j;i++)
			    {
				objectsToActivate[i].SetActive(true);
                }
            }
            //
            // Setting Controller Deactivation Objects 
            //
            if(isObjectsToDeactivate)
			{
				// Deactivation runs after activation, so an object listed in both ends up
				// inactive.
				for (int i=0,j=objectsToDeactivate.Length; i<j;i++)
				{
					objectsToDeactivate[i].SetActive(false);
				}
			}
            //
            // Setting Orbit Camera 
            //
            if(isActivateOrbitCamera)
			{
				// Sets the RCC camera's switch count to 5, then calls ChangeCamera.
				rccCameraManager.cameraSwitchCount = 5;
				rccCameraManager.ChangeCamera();
			}

            //
            // Destroying The Game Object 
            //
			if(shouldITerminateMyself)
			{
				// Destruction is delayed two seconds. Another tagged entry in that time runs all
				// the steps again.
				Destroy(gameObject, 2f);
			}
		}
	}
}
