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

    /// <summary>An object of the loaded scene by name, inactive ones included.</summary>
    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();
}
