using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static (managers, settings, the engine's scene), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static string NewDataPath() => Directory.CreateTempSubdirectory("game-tests-").FullName;

    /// <summary>Runs the host on the commands with a save folder of its own (or the one given) and
    /// returns what it printed.</summary>
    public static string Play(string commands, string dataPath = null)
    {
        Application.persistentDataPath = dataPath ?? NewDataPath();
        return Printed(() => Program.Run(new StringReader(commands)));
    }

    /// <summary>Goes on with the commands in the running game, without a new start.</summary>
    public static string Continue(string commands) =>
        Printed(() => Array.ForEach(commands.Split('\n'), line => Program.Execute(line)));

    static string Printed(Action run)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Replace("\r", "");
    }

    /// <summary>An object of the loaded scene by name, inactive ones included.</summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();
}

static class Saved
{
    /// <summary>A save folder whose settings have sound (or music) turned off.</summary>
    public static string SettingsOff(bool sound = true, bool music = false)
    {
        Application.persistentDataPath = Game.NewDataPath();
        PlayerConfigManager.Initialize();
        if (sound)
            PlayerConfigManager.ToggleSounds();
        if (music)
            PlayerConfigManager.ToggleMusic();
        return Application.persistentDataPath;
    }
}
