using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the stand-in afresh, with empty PlayerPrefs, and plays through the example's
/// scenes with the commands a player types.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ramp-tests", Guid.NewGuid().ToString());
        Engine.Reset();
        InApp_Manager.paid = false;
        Console.SetOut(Output);
        Scenes.Setup();
    }

    public void Dispose()
    {
        if (Directory.Exists(Application.persistentDataPath))
        {
            Directory.Delete(Application.persistentDataPath, true);
        }
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
    }

    // Loads the scene and runs its Awake and Start.
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(Commands.Frame);
    }

    // The main menu, after its cars are created and shown.
    protected static MainMenuHandler MainMenu()
    {
        Load("Main Menu");
        Do("wait 0.3");
        return MainMenuHandler.Instance;
    }

    protected static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);
    protected static bool Active(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);
    protected static string TextOf(string name) => Find(name).GetComponentInChildren<Text>().text;
}
