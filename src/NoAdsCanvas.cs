/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class NoAdsCanvas : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
