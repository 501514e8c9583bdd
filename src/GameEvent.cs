using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An event kept as an asset: Raise calls every listener registered on it, in the order registered.
/// </summary>
public class GameEvent : ScriptableObject {

	List<System.Action> listeners = new List<System.Action> ();

	public void RegisterListener (System.Action listener) {
		listeners.Add (listener);
	}

	public void Raise () {
		for (int i = 0; i < listeners.Count; i++)
			listeners [i] ();
	}
}
