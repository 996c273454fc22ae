// The start: plays Unity's part for the scripts. It holds the build settings, builds a scene as its inspector
// would (Scenes.cs), takes the player's actions from standard input, one a line, runs frames after each, and
// prints what the player sees and what the engine did. It ends at the end of its input or when the application quits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    const int framesAfterAction = 10;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Begin(0);
        Report();
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("  cannot: " + e.Message); }
            Report();
            Frames(framesAfterAction);
            Report();
        }
    }

    public static void Begin(int scene)
    {
        Engine.buildScenes = new List<Action> { Scenes.MainMenu, Scenes.Level };
        Engine.Load(scene);
        Engine.Frame();
    }

    // An action as the player gives it, and the frames after it.
    public static void Act(string line)
    {
        Do(line);
        Frames(framesAfterAction);
    }

    static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: return;
            case "play": Object.FindObjectsOfType<MainMenuUIManager>()[0].OnPlayButtonClicked(); break;
            case "quit": Object.FindObjectsOfType<MainMenuUIManager>()[0].OnQuitButtonClicked(); break;
            default: throw new ArgumentException("unknown action " + words[0]);
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    static string lastScreen;

    // What the engine did since the last report, then what the player sees, where that changed.
    static void Report()
    {
        foreach (string line in Engine.log) Console.WriteLine("  engine: " + line);
        Engine.log.Clear();
        string screen = string.Concat(Object.FindObjectsOfType<Text>().Select(t => $"  sees {t.name}: {t.text}\n"));
        if (screen != lastScreen) Console.Write(screen);
        lastScreen = screen;
    }
}
