using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the Unity player's part. It loads build index 0, then reads commands one a line
/// (tap, down, move, up, wait, click, show, load, quit; # starts a comment), runs the frames they
/// take and prints what the game does. Coordinates are world points; the finger is a phone's touch.
/// </summary>
public static class Program
{
    const int MoveFrames = 5;
    static Vector2 finger;
    static bool held;

    public static void Main()
    {
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(
            Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
        Run(Console.In);
    }

    public static void Run(TextReader commands)
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = commands.ReadLine()) != null)
            if (!Execute(line))
                return;
    }

    /// <summary>A new start: the player loads build index 0.</summary>
    public static void Start()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.quitRequested = false;
        held = false;
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>One command line; false when it ends the run.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            return words.Length == 0 || Command(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("? " + line);
            return true;
        }
    }

    static bool Command(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                finger = ScreenPoint(words);
                Frame(TouchPhase.Began);
                Frame(TouchPhase.Ended);
                break;
            case "down":
                finger = ScreenPoint(words);
                held = true;
                Frame(TouchPhase.Began);
                break;
            case "move":
                Vector2 from = finger, to = ScreenPoint(words);
                for (int i = 1; i <= MoveFrames; i++)
                {
                    finger = from + (to - from) * ((float)i / MoveFrames);
                    Frame(TouchPhase.Moved);
                }
                break;
            case "up":
                if (held)
                {
                    held = false;
                    Frame(TouchPhase.Ended);
                }
                break;
            case "wait":
                for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0; i--)
                    Frame(TouchPhase.Stationary);
                break;
            case "click":
                if (!EventSystem.Click(words[1]))
                    Console.WriteLine("cannot click " + words[1]);
                Frame(TouchPhase.Stationary);
                break;
            case "show":
                Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
                break;
            case "load":
                SceneManager.LoadScene(int.Parse(words[1], CultureInfo.InvariantCulture));
                Frame(TouchPhase.Stationary);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static Vector2 ScreenPoint(string[] words)
    {
        Vector3 world = new Vector3(Number(words[1]), Number(words[2]), 0);
        return Camera.main ? Camera.main.WorldToScreenPoint(world) : world;
    }

    /// <summary>One frame with the finger: moving or held (Stationary) while down, none otherwise.</summary>
    static void Frame(TouchPhase phase)
    {
        if (Application.quitRequested)
            return;
        bool touching = held || phase == TouchPhase.Began || phase == TouchPhase.Ended;
        Input.finger = touching ? new Touch { position = finger, phase = phase } : (Touch?)null;
        Engine.Frame();
    }

    static void Show(string name)
    {
        List<GameObject> objects = Engine.Objects.Where(o => name == null
            ? o.activeInHierarchy && (o.GetComponent<Collider2D>() != null || o.GetComponent<Button>() != null)
            : o.name == name).ToList();
        if (objects.Count == 0)
            Console.WriteLine(name == null ? "nothing to show" : "no object " + name);
        foreach (GameObject o in objects)
            Console.WriteLine(Describe(o));
    }

    static string Describe(GameObject o)
    {
        var parts = new List<string> { o.name, o.activeInHierarchy ? "active" : "inactive", o.transform.position.ToString() };
        if (o.tag != "Untagged")
            parts.Add("tag " + o.tag);
        SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
        Image image = o.GetComponent<Image>();
        CanvasGroup group = o.GetComponent<CanvasGroup>();
        Sprite sprite = renderer != null ? renderer.sprite : image != null ? image.sprite : null;
        if (sprite != null)
            parts.Add("sprite " + sprite.name);
        if (renderer != null || image != null || group != null)
        {
            float alpha = renderer != null ? renderer.color.a : image != null ? image.color.a : group.alpha;
            parts.Add("alpha " + alpha.ToString("0.##", CultureInfo.InvariantCulture));
        }
        Collider2D collider = o.GetComponent<Collider2D>();
        if (collider != null && !collider.enabled)
            parts.Add("collider off");
        Button button = o.GetComponent<Button>();
        if (button != null && !button.interactable)
            parts.Add("not interactable");
        Animator animator = o.GetComponent<Animator>();
        if (animator != null && animator.trueBools.Any())
            parts.Add("bools " + string.Join(",", animator.trueBools));
        Camera camera = o.GetComponent<Camera>();
        if (camera != null)
            parts.Add("size " + camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));
        return string.Join(" ", parts);
    }
}
