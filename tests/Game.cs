using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start's scene, with PlayerPrefs in a file of its own, played by the console's commands.
/// </summary>
sealed class Game : IDisposable
{
    public readonly string prefs;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game(string prefs = null)
    {
        this.prefs = prefs ?? NewPrefs();
        PlayerPrefs.path = this.prefs;
        Console.SetOut(output);
        Engine.Start(Program.BuildScene());
    }

    public static string NewPrefs()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        return PlayerPrefs.path;
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Engine.Command(command);
        return output.ToString().Substring(start);
    }

    public void Dispose()
    {
        Engine.Quit();
        Console.SetOut(console);
        Assert.DoesNotContain("error:", output.ToString());
    }
}
