using UnityEngine;

/// <summary>
/// One T per scene: Instance finds the scene's T, or makes a GameObject with one when there is none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	// A destroyed instance compares equal to null, so a new scene finds or makes its own.
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null)
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
			}
			return instance;
		}
	}
}
