using UnityEngine;


/// <summary>
/// Holds only a flag for extending a kinematic rigidbody; no script reads it.
/// </summary>
public class UltimateRopeLink : MonoBehaviour
{

    /*-- Variables --*/

    public bool ExtensibleKinematic; // To extend a kinematic rigidbody.

}
