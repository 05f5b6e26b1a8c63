using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Big Bear started as play/ starts it (the first scene, the host's commands), on its own data folder. </summary>
public sealed class Game : IDisposable
{
    public readonly string DataPath;
    public string Output = "";

    public Game(string dataPath = null, int seed = 7, bool example = false)
    {
        // Passing an earlier game's folder restarts the game on that game's saved data.
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("bigbear").FullName;
        Host.Paced = false;
        Host.Boot(DataPath, seed, example);
    }

    /// <summary> Carries out play/'s commands, keeping what they print. </summary>
    public Game Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var c in commands) Host.Execute(c, output);
        // Output holds only the last Run's printing, so a check after Run("show") reads what is on
        // screen now.
        Output = output.ToString();
        return this;
    }

    /// <summary> Splash, intro skipped by a touch, loading: the main menu. </summary>
    public Game ToMenu()
    {
        Run("wait 5", "touch 360 640", "release");
        Until(() => Active<UIMenu>() != null, 10);
        return this;
    }

    /// <summary> Steps frames until the condition holds (code that times itself with DateTime.UtcNow needs real time). </summary>
    public void Until(Func<bool> condition, float seconds)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        for (int frames = 0; !condition(); frames++)
        {
            // Times out only when both the frame budget (60 a second) and the wall clock have run
            // out. For example, 5 seconds allows 300 frames and at least 5 real seconds.
            Assert.True(frames < seconds * 60 || DateTime.UtcNow < end, "timed out");
            Host.Step(1);
        }
    }

    public static T Active<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();

    public void Dispose()
    {
        // A failed delete is swallowed so that cleanup never fails a test.
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
