using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene: the engine's state is static.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest() { Host.Reset(); }

	public void Dispose() { Host.Reset(); }

	protected static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}
}
