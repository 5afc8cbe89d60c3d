using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the scene that the example builds, with its own PlayerPrefs file, and plays typed
/// commands on it as a player would.
/// </summary>
public class Game : IDisposable
{
    public readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "shop-test-" + Guid.NewGuid() + ".json");

    public Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsPath);
        Start();
    }

    /// <summary>Builds the scene anew on the same PlayerPrefs file, as a new start of the program.</summary>
    public void Start()
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(1);
        Scene.Build();
    }

    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        PlayerLoop.Output = output;
        foreach (var command in commands)
        {
            PlayerLoop.Execute(command);
        }
        return output.ToString();
    }

    /// <summary>From a new scene to the gaming screen.</summary>
    public void Begin()
    {
        Run("click BeginButton", "wait 3");
    }

    public string[] Screen() => Run("screen").Split('\n', StringSplitOptions.RemoveEmptyEntries);

    /// <summary>The text of the first text line on screen whose path ends with the given name.</summary>
    public string Text(string path) => Screen().Where(l => l.StartsWith("text ") && l.Split(':')[0].EndsWith(path)).Select(l => l.Substring(l.IndexOf(": ") + 2)).FirstOrDefault();

    public void Dispose()
    {
        PlayerLoop.Reset();
        File.Delete(PrefsPath);
    }
}
