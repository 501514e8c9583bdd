// Stand-in for Unity Standard Assets' SmoothFollow camera: the distance and height the scripts set.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		public float distance;
		public float height;
	}
}
