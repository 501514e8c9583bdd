// Stand-in for the Cinema Director asset: a cutscene with a duration that plays, and the types src/CinemaDirector names.
using UnityEngine;

namespace CinemaDirector
{
	public class Cutscene : MonoBehaviour
	{
		public float Duration;

		public bool IsPlaying { get; private set; }

		public void Play ()
		{
			IsPlaying = true;
		}
	}

	public class CutsceneEventArgs { }

	public class ShotEventArgs { }

	public class RevertInfo { }
}
