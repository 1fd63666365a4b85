using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts afresh with the settings in a temporary folder, builds the example's scene and
/// drives it with frames and input.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
    protected readonly List<string> log = new();

    protected SceneTest()
    {
        EngineHost.Reset();
        Application.persistentDataPath = dataPath;
        Application.logMessageReceived += Record;
    }

    private void Record(string message, string stackTrace, LogType type) => log.Add($"{type}: {message}");

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
    }

    protected static void Start()
    {
        Scene.Build();
        EngineHost.Frame();
    }

    protected static T Find<T>(string name) => Scene.Find<T>(name);

    protected static void RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.02f) EngineHost.Frame();
        Assert.True(condition());
    }

    protected static void Mouse(float x, float y)
    {
        EngineHost.SetAxis("Mouse X", x);
        EngineHost.SetAxis("Mouse Y", y);
        EngineHost.Frame();
    }

    /// <summary>Titles end, the conversation plays and quest 1 is given.</summary>
    protected static Quest GetFirstQuest()
    {
        Start();
        EngineHost.Run(55f);
        Quest quest = Find<Quest>("Quest 1");
        RunUntil(() => quest.IsActive, 15f);
        return quest;
    }

    /// <summary>Quest 1 completed at the door; the player stands in front of the shooting range.</summary>
    protected static void CompleteFirstQuest()
    {
        Quest quest = GetFirstQuest();
        Mouse(90f, 0f);
        EngineHost.Press(0, KeyCode.E);
        RunUntil(() => quest.IsCompleted, 3f);
    }

    protected static Transform Player => GameObject.Find("Player").transform;
    protected static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;
    protected static bool Active(string name) => GameObject.Find(name) != null;
    protected static int Played(string clip) => EngineHost.Played.FindAll(line => line.StartsWith($"sound {clip} ")).Count;
}
