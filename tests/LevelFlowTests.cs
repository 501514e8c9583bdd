using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests : SceneTest
{
	[Fact]
	public void StoryLevelPlaysFromObjectiveToLevelClearAndNextLevel()
	{
		Application.LoadLevel(3);
		Host.Frame();
		PlayerPrefs.SetInt("Score", 100);
		StoryLevel level = StoryLevel.Build();
		Host.Run(2.5f);
		level.game.selectControls(1);
		level.game.toggleEngine();
		Host.Run(1.5f);
		Assert.True(level.cars[0].engineRunning);

		for (int task = 0; task < 2; task++)
		{
			Collider body = level.vehicles[task].GetComponent<Collider>();
			GameObject trigger = level.parkings[task].gameObject;
			trigger.SendMessage("OnTriggerEnter", body);
			while (trigger) { trigger.SendMessage("OnTriggerStay", body); Host.Frame(); }
			Host.Run(1.5f);
		}

		Assert.Equal(GameControllerScript.GameState.isLevelClear, level.game.currentState);
		Assert.Equal("Player", level.vehicles[1].tag);
		Assert.Equal(220, PlayerPrefs.GetInt("Score"));
		Assert.Equal(3, level.game.starsLevelClearCanvas.Cast<Transform>().Count(s => s.gameObject.activeSelf));
		level.game.levelClearMenu(2);
		Host.Run(5);
		Assert.Equal(4, Application.loadedLevel);
	}
}
