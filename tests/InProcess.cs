using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-process tests share the static engine, the game's singletons, Messenger and
/// DataManager's tables, so they run one at a time in this collection, on a fresh PlayerPrefs file
/// and tables loaded once.
/// </summary>
[CollectionDefinition("in-process")]
public sealed class InProcess : ICollectionFixture<InProcess>, IDisposable
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    const int EmptyScene = 99;

    public InProcess()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
        DataManager.OnInitData();
        Engine.Scenes[EmptyScene] = delegate { };
    }

    public void Dispose()
    {
        File.Delete(PrefsFile);
    }

    /// <summary>
    /// Destroys every object not kept by DontDestroyOnLoad (again for what their OnDisable
    /// spawned) and empties the Messenger.
    /// </summary>
    public static void Clear()
    {
        for (int i = 0; i < 3; i++)
        {
            Engine.LoadScene(EmptyScene);
        }
        Messenger.Cleanup();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// A component on an inactive object, so that its Awake never runs.
    /// </summary>
    public static T Asleep<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// What the action printed: Debug.Log and the stand-ins' lines.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
