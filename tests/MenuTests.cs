using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuLogsTheStartOncePerRunAndDropsSteaks()
	{
		Levels.Load("Menu");
		Levels.Run("wait 4");
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Steak(Clone)");
		Levels.Load("Menu");
		Levels.Run("wait 0.1");
		Assert.Single(GoogleAnalyticsHelper.events, e => e.Contains("GameStarted"));
	}

	[Fact]
	public void ButtonsOpenTheGreenlightPageQuitAndStartTheGame()
	{
		Levels.Load("Menu");
		EntityManager.EveryoneIsAngry = EntityManager.EveryoneIsLooking = true;
		EntityManager.FirstRun = false;

		Assert.Contains("OpenURL http://studio.example/", Printed("click Greenlight"));
		Assert.EndsWith("GreenlightButton ButtonPressed 0", GoogleAnalyticsHelper.events.Last());
		Levels.Run("click Quit");
		Assert.True(Application.quitRequested);
		Application.quitRequested = false;

		Levels.Run("click StartGame");
		Assert.False(EntityManager.EveryoneIsAngry || EntityManager.EveryoneIsLooking);
		Assert.True(EntityManager.FirstRun);
		Assert.Equal("AttackTest", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Player"));
	}

	[Fact]
	public void AnalyticsConnectsOnceAndLogsOnlyWhileOnline()
	{
		Analytics.LogGoogle("Test", "First", 0);
		Assert.Equal("UA-00000000-0", GoogleAnalyticsHelper.account);
		GoogleAnalyticsHelper.account = null;
		int logged = GoogleAnalyticsHelper.events.Count;

		Levels.Run("offline");
		Analytics.LogGoogle("Test", "Offline", 0);
		Assert.Equal(logged, GoogleAnalyticsHelper.events.Count);
		Levels.Run("online");
		Analytics.LogGoogle("Test", "Online", 0);
		Assert.Equal(logged + 1, GoogleAnalyticsHelper.events.Count);
		Assert.Null(GoogleAnalyticsHelper.account);
	}
}
