using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game in this process as the start command does: the replacement servers, a data
/// folder of its own, the host at "Loading". A restart keeps the data folder and starts afresh.</summary>
public sealed unsafe class TestGame : IDisposable
{
    static readonly WebServer Server = new WebServer();
    readonly StringWriter _output = new StringWriter();
    public readonly GameHost Host = new GameHost();
    public string DataDir { get; }

    public TestGame(string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test").FullName;
        Environment.SetEnvironmentVariable("GAME_WEB", Server.Origin);
        Restart();
    }

    /// <summary>A new start of the game on the same data folder: the engine and the game's static state begin anew.</summary>
    public void Restart()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Runtime.Reset();
        PlayerPrefs.Reload();
        foreach (var type in typeof(LoadingScene).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.TypeInitializer != null))
            ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        Runtime.Output = _output;
        Host.Start();
    }

    public string Output => _output.ToString();

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = _output.GetStringBuilder().Length;
        foreach (var c in commands) Host.Execute(c);
        return _output.ToString().Substring(from);
    }

    public string Screen() => Run("screen");
    public string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>Runs frames until the condition holds or the simulated time runs out.</summary>
    public bool WaitFor(Func<bool> condition, double seconds = 30)
    {
        for (double t = 0; t < seconds; t += 0.1)
        {
            if (condition()) return true;
            Host.Execute("wait 0.1");
        }
        return condition();
    }

    public void Dispose()
    {
        Runtime.Output = Console.Out;
        Runtime.Reset();
    }
}
