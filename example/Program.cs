// The player's part: builds the menu scene and the round scene on the stand-in engine, then feeds
// each line of standard input in as frames and prints the screen after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static Loader menu;

    static readonly string[] hidden = { "babkaLavaRukaEat", "babkaLavaRUkaThrow", "babkaPravaRukaSteal",
        "dedoHlavaRage", "dedoHlavaDistract", "popcornMidAir", "gameOverPanel", "youWinPanel" };

    /// <summary>Scene 0: an object holding the menu's Loader.</summary>
    public static void Menu() => menu = new GameObject("Loader").AddComponent<Loader>();

    /// <summary>Scene 1: Game with its AudioSource and Quitter, and one object or clip per field of Game's.</summary>
    public static void Round()
    {
        menu = null;
        var holder = new GameObject("Game");
        var game = holder.AddComponent<Game>();
        holder.AddComponent<AudioSource>();
        holder.AddComponent<Quitter>();
        foreach (var field in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            var type = field.FieldType;
            if (type == typeof(AudioClip))
            {
                field.SetValue(game, new AudioClip { name = field.Name });
            }
            else if (type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)))
            {
                var thing = new GameObject(field.Name, field.Name != "pukanecPrefab");
                thing.SetActive(!hidden.Contains(field.Name));
                field.SetValue(game, type == typeof(GameObject) ? thing : type == typeof(Transform) ? thing.transform : thing.AddComponent(type));
            }
        }
        game.mys.transform.position = new Vector3(0.92f, -0.01f, 0);
        game.PopcornTrap.position = new Vector3(-0.27f, -0.01f, 0);
    }

    /// <summary>Sets the scene list and loads the menu.</summary>
    public static void Start()
    {
        Engine.scenes = new Action[] { Menu, Round };
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frame(0);
    }

    /// <summary>One frame of 0.1 s releasing the keys named on the line, pressing the menu's buttons
    /// named play and quit; a number lets that many seconds pass in frames instead.</summary>
    public static void Line(string line)
    {
        var keys = new System.Collections.Generic.List<KeyCode>();
        var seconds = 0.0;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) seconds += number;
            else if (word == "play") menu?.PlayGame();
            else if (word == "quit") menu?.Quit();
            else if (Enum.TryParse(word, true, out KeyCode key)) keys.Add(key);
        }
        Engine.Frame(0.1f, keys.ToArray());
        for (var frame = 1; frame < Math.Round(seconds * 10); frame++) Engine.Frame(0.1f);
    }

    static void Main()
    {
        Start();
        Console.WriteLine(Engine.Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Line(line);
            Console.WriteLine(Engine.Screen());
        }
    }
}
