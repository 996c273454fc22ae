using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainMenuTests
{
    [Fact]
    public void PlayLoadsTheGameAndQuitQuits()
    {
        Game.Begin(0);
        MainMenuUIManager menu = Object.FindObjectsOfType<MainMenuUIManager>()[0];
        Engine.log.Clear();

        Game.Act("play");

        Assert.Equal(new[] { "MainMenu animator: Load", "scene 1 loads" }, Engine.log);
        Assert.False(menu.buttonsSection.activeSelf);
        Assert.True(menu.loadingSection.activeSelf);
        Assert.Null(GameObject.Find("MainMenu"));

        Game.Begin(0);
        bool quit = false;
        Application.quitting += () => quit = true;
        Game.Act("quit");
        Assert.True(quit);
    }
}
