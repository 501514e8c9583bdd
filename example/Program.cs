using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one story level as a player would, printing what the scripts computed at each step.
/// </summary>
public static class Program
{
	static StoryLevel level;

	static void Print(string step)
	{
		GameControllerScript game = level.game;
		int driven = game ? Array.FindIndex(level.vehicles, v => v && v.CompareTag("Player")) : -1;
		int stars = game ? game.starsLevelClearCanvas.Cast<Transform>().Count(s => s.gameObject.activeSelf) : 0;
		Console.WriteLine($"{step,-34} state={(game ? game.currentState.ToString() : "-"),-18} vehicle={driven,2} " +
			$"engine={(driven >= 0 && level.cars[driven].engineRunning ? "on " : "off")} score={PlayerPrefs.GetInt("Score")} " +
			$"cash={PlayerPrefs.GetInt("Cash")} cleared={PlayerPrefs.GetInt("LevelsCleared")} stars={stars} level={Application.loadedLevel}");
	}

	// Drives the vehicle into the task's parking trigger and stands there, as the physics engine
	// reports it, until the task completes.
	static void Park(int vehicle, int task)
	{
		Collider body = level.vehicles[vehicle].GetComponent<Collider>();
		GameObject trigger = level.parkings[task].gameObject;
		level.cars[vehicle].speed = 12;
		Host.Run(1);
		level.vehicles[vehicle].transform.position = trigger.transform.position;
		level.cars[vehicle].speed = 0;
		trigger.SendMessage("OnTriggerEnter", body);
		while (trigger)
		{
			trigger.SendMessage("OnTriggerStay", body);
			Host.Frame();
		}
	}

	public static void Main()
	{
		Application.LoadLevel(3);
		Host.Frame();
		level = StoryLevel.Build();
		Print("scene built");
		Host.Run(2.5f);
		Print("objective shown, controls offered");
		level.game.selectControls(1);
		Print("steering wheel chosen");
		level.game.toggleEngine();
		Host.Run(1.5f);
		Print("engine started");
		Park(0, 0);
		Host.Run(1.5f);
		Print("first task parked, hand-over");
		Park(1, 1);
		Host.Frame();
		Print("second task parked, level clear");
		level.game.levelClearMenu(2);
		for (int frames = 0; Application.loadedLevel == 3 && frames < 1000; frames++) Host.Frame();
		Print("next level loaded");
	}
}
