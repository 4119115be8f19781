using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads one of the player's levels afresh and drives it with the player's commands.
public abstract class Game
{
    static Game() => Levels.Register();

    protected static void Load(string level) => EngineHost.LoadLevel(level, true);

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Player.Run(command);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => Find<UILabel>(name).text;

    protected static bool Active(string name) => GameObject.Find(name) != null;
}
