/*
 * Counts checkpoint hits in one static counter shared by every instance. Each checkpoint destroys
 * itself when hit. The hit that brings the count to totalCheckPoints activates the listed objects,
 * provided that checkpoint has its flag set.
 */
using UnityEngine;

public class checkPoints : MonoBehaviour {
    
    
    [Header ("Total Number Of Checkpoints")]
    public float totalCheckPoints;
    
    [Header (" Objects To Activate")]
    public bool isObjectsToActivate;
    public GameObject[] toActivateObjects;
    
    [Header ("Tag To Detect")]
    public string specifiedTag;
    public static float collisionCount;

	// Use this for initialization
	void Start () {
        // Every instance's Start zeroes the shared count.
        collisionCount = 0f;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag(specifiedTag))
		{
			collisionCount++;
			// Example: with totalCheckPoints 3, the third hit activates objects, but only if the
			// checkpoint hit third has isObjectsToActivate set.
			if(collisionCount == totalCheckPoints && isObjectsToActivate)
    		{
    			for (int i=0,count=toActivateObjects.Length;i < count; i++)
    			{
    				toActivateObjects[i].SetActive(true);
    			}
    		}
			Destroy(gameObject);
		}
	}
}
