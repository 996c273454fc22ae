// The build settings' scenes, built as their inspector sets them.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Scene 0: the main menu.
    public static void MainMenu()
    {
        GameObject menu = new GameObject("MainMenu");
        menu.AddComponent<Animator>();
        MainMenuUIManager manager = menu.AddComponent<MainMenuUIManager>();
        manager.buttonsSection = Section("Buttons", menu.transform, "Play | Quit");
        manager.loadingSection = Section("Loading", menu.transform, "Loading...");
        manager.loadingSection.SetActive(false);
    }

    // Scene 1: the game.
    public static void Level()
    {
    }

    static GameObject Section(string name, Transform parent, string text)
    {
        GameObject section = new GameObject(name);
        section.transform.parent = parent;
        section.AddComponent<Text>().text = text;
        return section;
    }
}
