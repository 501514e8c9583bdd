using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh start of the game: an empty scene (the engine's state is static) and
/// the scripts' static fields and events at their defaults.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Host.Reset();
		foreach (Type type in typeof(GameControllerScript).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}
	}

	public void Dispose() { Host.Reset(); }

	protected static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// The physics engine's callbacks for a body that enters the trigger and stays, once a frame,
	// until the trigger is gone.
	protected static void EnterAndStayUntilGone(GameObject trigger, Collider body)
	{
		trigger.SendMessage("OnTriggerEnter", body);
		while (trigger) { trigger.SendMessage("OnTriggerStay", body); Host.Frame(); }
	}
}
