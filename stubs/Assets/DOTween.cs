// Stand-in for the DOTween asset's DOTweenAnimation component: keeps the direction and that it plays.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public bool isPlaying;
		public bool isBackwards;

		public void DOPlay ()
		{
			isPlaying = true;
		}

		public void DOPlayForward ()
		{
			isBackwards = false;
			isPlaying = true;
		}

		public void DOPlayBackwards ()
		{
			isBackwards = true;
			isPlaying = true;
		}
	}
}
