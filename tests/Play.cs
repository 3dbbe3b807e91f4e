using UnityEngine;
using Xunit;

// The tests share the game's static state (PlayerDataManager.instance, AudioManager.instance).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays through the host as a player would.
/// </summary>
static class Play
{
    public static string Do(params string[] _commands)
    {
        string screen = Program.Screen();
        foreach (var command in _commands)
            screen = Program.Do(command);
        return screen;
    }

    /// <summary>
    /// Scene 0 with both names typed.
    /// </summary>
    public static string Menu()
    {
        Program.Start();
        return Do("type name1 Ana", "type name2 Bo");
    }

    /// <summary>
    /// Scene 1's first start panel, after rounds of 5 s with 3 eggs.
    /// </summary>
    public static string Game(int _rounds = 1)
    {
        Menu();
        return Do("slide rounds " + _rounds, "slide time 5", "slide eggs 3", "tap Play", "wait 1");
    }

    public static T Get<T>(string _name) where T : Component => Program.Find<T>(_name, out _);
}
