/*
 * Checks that the menu, first-launch story and R-key reset components load the expected level and
 * destroy their own object. Each test adds a component to an object from Make and runs Host.Frame
 * to start it. It then acts and runs one more frame before asserting.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void MainMenuLoadLevelEndsTheMenuSceneAndLoadsTheLevel()
	{
		GameObject menu = Make("Menu");
		mainMenuController controller = menu.AddComponent<mainMenuController>();
		Host.Frame();

		controller.loadLevel(3);
		Host.Frame();

		Assert.False(menu);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 4)]
	public void FirstLevelAddsTheEnvironmentAndStaysOnlyOnTheFirstLaunch(bool launchedBefore, int levelAfter)
	{
		// A saved storyFirstTime key marks an earlier launch. The first-launch row leaves it unset
		// and expects the key to exist afterwards anyway.
		if (launchedBefore) PlayerPrefs.SetInt("storyFirstTime", 1);
		GameObject story = Make("Story");
		story.AddComponent<firstLevelController>().levelNumber = 4;
		// This is asserted before any frame runs, so the environment level is added while the
		// component is being added.
		Assert.Equal(new[] { "M_Environment" }, Application.additiveLevels);

		Host.Frame();

		Assert.True(PlayerPrefs.HasKey("storyFirstTime"));
		Assert.Equal(levelAfter, Application.loadedLevel);
		// Unity's bool conversion of an object is false once it is destroyed, so only the first
		// launch keeps the Story object.
		Assert.Equal(!launchedBefore, (bool)story);
	}

	[Fact]
	public void ReleasingRReloadsTheActiveScene()
	{
		Application.LoadLevel(7);
		Host.Frame();
		GameObject scene = Make("RCC");
		scene.AddComponent<RCC_ResetScene>();
		Host.Frame();
		Assert.True(scene);

		Host.KeysUp.Add(KeyCode.R);
		Host.Frame();

		Assert.False(scene);
		Assert.Equal(7, Application.loadedLevel);
	}
}
