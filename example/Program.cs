using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: builds the scenes, loads the title screen and runs a frame after each
/// typed command, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Setup();
        SceneManager.LoadScene(SceneManagerClass.sceneNameMainMenu);
        Engine.Step(Commands.Frame);
        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}

/// <summary>
/// Turns a typed line into what a player presses: "Type.Method args", "wait seconds" or "show".
/// </summary>
public static class Commands
{
    public const float Frame = 0.05f;
    // Purchase deliveries: only the store calls them, once paid.
    static readonly string[] StoreOnly = { "UnLockAllCarsActual", "UnlockAllLevelsActual" };

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            if (words.Length == 0)
            {
                return;
            }
            else if (words[0] == "wait")
            {
                frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / Frame - 0.001);
            }
            else if (words[0] == "show")
            {
                Show();
            }
            else
            {
                Call(words);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine((e.InnerException ?? e).Message);
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
        }
    }

    static void Call(string[] words)
    {
        string[] names = words[0].Split('.');
        Type type = typeof(MainMenuHandler).Assembly.GetTypes().FirstOrDefault(t => t.Name == names[0]) ?? throw new ArgumentException("Unknown type " + names[0]);
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == names.Last() && names.Length == 2 && m.GetParameters().Length == words.Length - 1 && !StoreOnly.Contains(m.Name))
            ?? throw new ArgumentException("Unknown method " + words[0] + " with " + (words.Length - 1) + " arguments");
        object target = method.IsStatic ? null : Object.FindObjectOfType(type) ?? throw new ArgumentException("No active " + type.Name);
        method.Invoke(target, method.GetParameters().Select((p, i) => Argument(words[i + 1], p.ParameterType)).ToArray());
    }

    // A number or a word as it is; a GameObject by its name, a component as the one on it.
    // "Name=value" first sets that Slider's value or Toggle's isOn.
    static object Argument(string word, Type type)
    {
        if (!typeof(Object).IsAssignableFrom(type))
        {
            return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }
        string[] parts = word.Split('=');
        GameObject gameObject = Engine.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == parts[0]) ?? throw new ArgumentException("No GameObject named " + parts[0]);
        if (parts.Length == 2 && gameObject.GetComponent<Slider>())
        {
            gameObject.GetComponent<Slider>().value = float.Parse(parts[1], CultureInfo.InvariantCulture);
        }
        if (parts.Length == 2 && gameObject.GetComponent<Toggle>())
        {
            gameObject.GetComponent<Toggle>().isOn = bool.Parse(parts[1]);
        }
        return type == typeof(GameObject) ? gameObject : gameObject.GetComponent(type) ?? throw new ArgumentException("No " + type.Name + " on " + parts[0]);
    }

    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            Text text = g.GetComponent<Text>();
            Slider slider = g.GetComponent<Slider>();
            Toggle toggle = g.GetComponent<Toggle>();
            Console.WriteLine("  " + g.name + (text ? " \"" + text.text + "\"" : "") + (slider ? " " + slider.value : "") + (toggle ? " " + toggle.isOn : ""));
        }
    }
}
