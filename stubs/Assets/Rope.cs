// Stand-in for the rope asset's LogicRopeWithCoil: the rope extension the crane scripts change.
using UnityEngine;

public class LogicRopeWithCoil : MonoBehaviour
{
	public float m_fRopeExtension;
	public float RopeExtensionSpeed;
}
