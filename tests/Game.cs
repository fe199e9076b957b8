using System;
using System.IO;
using System.Linq;
using Tetris;
using UnityEngine;
using Xunit;

// The engine and the stand-ins are static, so one scene runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scene by the start's commands, with PlayerPrefs in a file of its own.
public sealed class Game : IDisposable
{
    private static readonly TextWriter Terminal = Console.Out;
    private readonly StringWriter _printed = new StringWriter();
    public readonly string PrefsFile;
    public readonly Player Player;

    public Game(string prefsFile = null, bool testBuild = false, string language = "English")
    {
        PrefsFile = prefsFile ?? Path.GetTempFileName();
        PlayerPrefs.FilePath = PrefsFile;
        UnityEngine.Random.InitState(7);
        Console.SetOut(_printed);
        Player = new Player(testBuild, language);
    }

    public static string Prefs(params string[] lines)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, lines);
        return file;
    }

    // A player who has seen the tutorial.
    public static Game Played(bool testBuild = false, params string[] prefs) => new Game(Prefs(prefs.Append("FirstRun=0").ToArray()), testBuild);

    public Game Restart(bool testBuild = false) => new Game(PrefsFile, testBuild);

    public Scene Scene => Player.Scene;
    public EGameState State => Scene.Game.GameState;

    // Runs the commands, one a line; returns what was printed since the last call and the screen.
    public string Do(string commands)
    {
        foreach (var line in commands.Split('\n')) Player.Do(line);
        string text = _printed + Player.ScreenText();
        _printed.GetStringBuilder().Clear();
        return text;
    }

    public static string DropAt(int column) =>
        string.Concat(Enumerable.Repeat(column < 3 ? "key LeftArrow\n" : "key RightArrow\n", Math.Abs(column - 3))) + "key DownArrow\nwait 0.1\n";

    public static string FillRow(params int[] skip) => string.Concat(Enumerable.Range(0, 6).Except(skip).Select(DropAt));

    // Row 0 is the bottom one; the coin is left out.
    public static string Row(string screen, int row) => screen.TrimEnd('\n').Split('\n').Reverse().ElementAt(row).Replace('$', '.');

    public static int Column(string screen, char mark) =>
        screen.Split('\n').Where(l => l.Length == 6 && l.All(".#@+$".Contains)).Select(l => l.IndexOf(mark)).Where(c => c >= 0).DefaultIfEmpty(-1).First();

    public static GameObject Obj(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;

    public static int Pref(string key) => PlayerPrefs.GetInt(key, -1);

    public void Dispose() => Console.SetOut(Terminal);
}
