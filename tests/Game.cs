using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the player's levels afresh, drives them with the player's commands, and reads what a player would see.
public abstract class Game
{
    static Game() => Levels.Register();

    // tweak runs once the level is built and before it wakes, as a scene's own settings would.
    protected static void Load(string level, Action tweak = null) => Build(() =>
    {
        Levels.builders[level]();
        tweak?.Invoke();
    });

    protected static void Build(Action build)
    {
        EngineHost.RegisterLevel("Test", build);
        EngineHost.LoadLevel("Test", true);
    }

    // A round under way: the car chosen, the engine started and the countdown over; tweak as in Load.
    protected static void Play(string level, Action tweak = null)
    {
        Load(level, tweak);
        Run("frames 1", "call Select Load", "call VRGame Engine", "frames 300");
    }

    protected static void Run(params string[] commands) => Output(commands);

    protected static string Output(params string[] commands) => Output(() =>
    {
        foreach (var command in commands)
            Player.Run(command);
    });

    protected static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("error:", output.ToString());
        return output.ToString();
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => Get<UILabel>(name).text;

    protected static bool Active(string name) => GameObject.Find(name) != null;

    protected static float Angle(string name)
    {
        float z = GameObject.Find(name).transform.localEulerAngles.z;
        return z > 180 ? z - 360 : z;
    }

    protected static AudioClip Clip(string name) => Levels.Clip(name);

    protected static VRGame Round => VRGame.Instance;

    protected static RewardedVideoController Shop => RewardedVideoController.Instance;
}
