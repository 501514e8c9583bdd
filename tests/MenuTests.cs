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
}
