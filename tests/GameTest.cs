using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets an empty scene, built again by the start's SceneBuilder, and its own save folder.
/// </summary>
public abstract class GameTest : System.IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString());
    readonly TextWriter stdout = System.Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", saveFolder);
        System.Console.SetOut(log);
        UnityEngine.Random.InitState(7);
        Restart();
    }

    /// <summary>Starts the game again on the same saves, as a new launch would.</summary>
    protected void Restart()
    {
        EngineLoop.Clear();
        SceneBuilder.Build();
        Wait(1);
    }

    protected static void Wait(float seconds, float frame = 1f / 30)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frame)
        {
            EngineLoop.Step(frame);
        }
    }

    protected static GameObject Find(string name)
    {
        return SceneBuilder.Find(name);
    }

    protected static T Find<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>The clips AudioManager played since the start, by name.</summary>
    protected static string[] Heard()
    {
        return Find<AudioSource>("Audio").played.Select(c => c.name).ToArray();
    }

    public void Dispose()
    {
        System.Console.SetOut(stdout);
        Directory.Delete(saveFolder, true);
    }
}
