// The start: plays Unity's part with the scenes of Scenes.cs and the player's actions from standard input.
using System;
using System.Globalization;
using System.Linq;
using EPOOutline;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Frames run after each action, so a change that comes a frame or more later, such as a scene
    /// loaded in the next frame, is in place before the next report.
    /// </summary>
    const int framesAfterAction = 10;
    const float walkSpeed = 5f;

    public static void Main()
    {
        // Set by Application.quitting, which the quit button raises; the loop then stops before
        // reading another line.
        bool quit = false;
        Application.quitting += () => quit = true;
        Begin(0);
        Report();
        // Ends at the end of input or after a quit, and reports twice per action: once for its own
        // frame and once after the frames that follow it.
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            // A bad or unknown action only prints its message, so the session goes on.
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("  cannot: " + e.Message); }
            Report();
            Frames(framesAfterAction);
            Report();
        }
    }

    public static void Begin(int scene)
    {
        // Build index 0 is the main menu and 1 the level, the numbers Begin is called with.
        Engine.buildScenes = new() { Scenes.MainMenu, Scenes.Level };
        Engine.Load(scene);
        Engine.Frame();
    }

    // Actions as the player gives them, each with the frames after it.
    public static void Act(params string[] lines)
    {
        foreach (string line in lines)
        {
            Do(line);
            Frames(framesAfterAction);
        }
    }

    // One action: the first frame after it begins with it; a walk or a wait takes its own frames.
    static void Do(string line)
    {
        // Extra spaces are dropped, so "move  1 2 3" still reads words 1 to 3 as the point.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        Vector3 Point() => new Vector3(Number(1), Number(2), Number(3));
        // Either may be absent depending on the scene; an action that needs a missing one throws,
        // and Main prints the error.
        Transform player = GameObject.Find("Player")?.transform;
        MainMenuUIManager menu = Object.FindObjectsOfType<MainMenuUIManager>().FirstOrDefault();
        switch (words.FirstOrDefault())
        {
            case null: return;
            case "move": Walk(player, Point()); return;
            // Seconds become frames: with a frame time of 0.02 s, "wait 0.4" runs 20 frames.
            case "wait": Frames((int)MathF.Round(Number(1) / Time.deltaTime)); return;
        }
        // The chosen action runs inside the next frame, so the point for "look" is read only then;
        // an unknown word throws before any frame runs.
        Action input = words[0] switch
        {
            "play" => menu.OnPlayButtonClicked,
            "quit" => menu.OnQuitButtonClicked,
            "look" => () => player.rotation = Quaternion.LookRotation(Point() - player.position, Vector3.up),
            "Agir" or "Aspirer" or "TirerAvecOrbe" => () => Engine.Perform(words[0]),
            "click" => () => UIManager.instance.OnTechButtonClicked(int.Parse(words[1])),
            _ => throw new ArgumentException("unknown action " + words[0]),
        };
        Engine.Frame(input);
    }

    // The player walks straight to the point, a frame a step, unless a portal takes it elsewhere.
    static void Walk(Transform player, Vector3 target)
    {
        var controller = player.GetComponent<VE3.VE3_FPVController>();
        // Each step moves at most walkSpeed times the frame time, 5 units a second; the 0.001
        // bound ends the loop on arrival.
        while (Vector3.Distance(player.position, target) > 0.001f)
        {
            Vector3 step = Vector3.MoveTowards(player.position, target, walkSpeed * Time.deltaTime);
            Engine.Frame(() =>
            {
                controller.SetMomentum((step - player.position) * (1 / Time.deltaTime));
                player.position = step;
            });
            // If something in the frame put the player away from the step, as a portal does, the
            // walk ends there and the momentum is not reset.
            if (Vector3.Distance(player.position, step) > 0.001f) return;
        }
        controller.SetMomentum(Vector3.zero);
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
        // UI texts, image sprite names and enabled outlines; the level lines are added only when
        // an OrbManager exists.
        var seen = Object.FindObjectsOfType<Text>().Select(t => $"{t.name}: {t.text}")
            .Concat(Object.FindObjectsOfType<Image>().Select(i => $"{i.name}: {i.sprite.name}"))
            .Concat(Object.FindObjectsOfType<Outlinable>().Where(o => o.enabled).Select(o => "outline on " + o.name));
        if (OrbManager.instance)
        {
            Transform player = GameObject.Find("Player").transform;
            seen = seen.Append("levels shown: " + string.Join(", ", Scenes.levels.Where(l => l.activeSelf).Select(l => l.name)))
                .Append("orb colour: " + OrbManager.instance.orbMaterial.GetColor("_EmissionColor"))
                .Append($"player at {player.position} facing {player.forward}");
        }
        string screen = string.Concat(seen.Select(line => $"  sees {line}\n"));
        // Printed only when it differs from the previous report; lastScreen is shared by every
        // call.
        if (screen != lastScreen) Console.Write(screen);
        lastScreen = screen;
    }
}
