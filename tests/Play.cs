using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the host runs it: the host's scene, its typed commands, a PlayerPrefs file of the
/// test's own, and what the stand-ins print.
/// </summary>
sealed class Play : IDisposable
{
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>Starts the game with these saved settings ("kind TAB key TAB value" lines).</summary>
    public Play(params string[] prefs)
    {
        PlayerPrefs.FilePath = Path.GetTempFileName();
        File.WriteAllLines(PlayerPrefs.FilePath, prefs);
        Console.SetOut(printed);
        Scene.Build();
    }

    /// <summary>Starts the game on a saved stage and taps the splash to open it.</summary>
    public static Play Stage(string id, params string[] prefs)
    {
        var play = new Play(prefs);
        PlayerPrefs.SetString("CurrentStage", id);
        play.Run("wait 120", "tap 0 0", "wait 100");
        return play;
    }

    public string Printed => printed.ToString();

    public void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    /// <summary>Drags from one world point to another and lets the piece settle.</summary>
    public void Drag(float fromX, float fromY, float toX, float toY) =>
        Run($"down {fromX} {fromY}", $"move {(fromX + toX) / 2} {(fromY + toY) / 2}", $"move {toX} {toY}", "up", "wait 40");

    /// <summary>Drags given as from-x, from-y, to-x, to-y, four numbers a drag.</summary>
    public void Drags(params float[] drags)
    {
        for (int i = 0; i < drags.Length; i += 4)
            Drag(drags[i], drags[i + 1], drags[i + 2], drags[i + 3]);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>The text a FontSprites object shows: its letters' names in order.</summary>
    public static string Text(string name) => string.Concat(GameObject.Find(name).transform.Cast<Transform>().Select(t => t.name));

    /// <summary>The named object stands at (x, y), to a hundredth of a unit.</summary>
    public static void At(string name, float x, float y) =>
        Xunit.Assert.Equal(0, Vector3.Distance(new Vector3(x, y), GameObject.Find(name).transform.position), 2);

    public static SpriteRenderer Sprite(string name) => Find<SpriteRenderer>(name);

    /// <summary>From a puzzle, opens the menu and taps its Map button.</summary>
    public void ToMap() => Run("tap -7 -14", "wait 100", "tap -7 -2", "wait 90");

    /// <summary>Flicks the level map down; it springs back with its top rows in view.</summary>
    public void ScrollToTop() => Run("down 8 0", "move 8 -2", "up", "wait 300");

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.FilePath);
    }
}
