// Test helpers: each test boots the host with its own data folder and reads what the game printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Output = new List<string>();

    protected HostTest() { Boot(false); }

    protected void Boot(bool demo)
    {
        Launcher.Boot(Data, demo);
        Host.Print = Output.Add;
    }

    /// Loads a scene by index or name, then runs the commands (`wait 2`, `hold Right 1`, `click start`...).
    protected void Play(string scene, params string[] commands)
    {
        Launcher.Load(scene);
        Do(commands);
    }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) Launcher.Execute(c);
    }

    protected static Personaje P => Personaje.instance;

    protected static T Get<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, "no active object " + name);
        return go.GetComponent<T>();
    }

    /// The save file of a slot (the first slot's by default) as the game wrote it.
    protected GameSavedData Saved(string file = "EtherealSavedData.dat")
    {
        using (FileStream f = File.OpenRead(Path.Combine(Data, file))) return (GameSavedData)new BinaryFormatter().Deserialize(f);
    }

    public void Dispose()
    {
        Host.Reset();
        Host.Print = Console.WriteLine;
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
