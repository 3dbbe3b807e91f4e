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
    /// Scene 1's first start panel, with 3 eggs.
    /// </summary>
    public static string Game(int _rounds = 1, int _seconds = 5)
    {
        Menu();
        return Do("slide rounds " + _rounds, "slide time " + _seconds, "slide eggs 3", "tap Play", "wait 1");
    }

    /// <summary>
    /// Moves the current player tile by tile with an arrow.
    /// </summary>
    public static string Step(string _arrow, int _tiles = 1)
    {
        string screen = "";
        for (int i = 0; i < _tiles; i++)
            screen = Do("hold " + _arrow, "release", "wait 0.3");
        return screen;
    }

    public static T Get<T>(string _name) where T : Component => Program.Find<T>(_name, out _);
}
