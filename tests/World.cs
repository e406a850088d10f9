using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the program through the example's scene, with its own data folder.
/// </summary>
public sealed class World : IDisposable
{
    public readonly string data = Path.Combine(Path.GetTempPath(), "wordcrow-tests", Guid.NewGuid().ToString("N"));
    public Host host;

    public World(bool portrait = false)
    {
        host = new Host(portrait, data);
    }

    public WordCrow WordCrow => host.scene.wordCrow;

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
            host.Run(command);
    }

    public GameObject Find(string target) => host.Find(target, go => true);

    public T Get<T>(string target) where T : class => host.Find(target, go => go.GetComponent<T>() != null).GetComponent<T>();

    public string Text(string target) => Get<TMP_Text>(target).text;

    public string Field(string target) => host.Find(target, go => go.GetComponentInChildren<TMP_InputField>() != null).GetComponentInChildren<TMP_InputField>().text;

    public bool Visible(string target)
    {
        try
        {
            Find(target);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    // The visible components of a type under a target, in tree order.
    public T[] All<T>(string under) where T : class => Find(under).GetComponentsInChildren<T>();

    public string WordList(string name, params string[] lines)
    {
        string path = Path.Combine(data, "lists", name + ".txt");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, lines);
        return path;
    }

    public void LoadDatabase(string path)
    {
        Do("press Database Manager", "press Load Word List", "file " + path, "frames 2", "press OK", "press Back");
    }

    // Loads the words as the database and starts a quiz after the given settings commands.
    public void StartQuiz(string[] words, params string[] settings)
    {
        LoadDatabase(WordList("quiz", words));
        Do("press Quizzer");
        Do(settings);
        Do("press Start");
    }

    public string Rack() => string.Concat(All<DragTile>("RackArea").Select(t => t.letter));

    public Word Word(string word) => WordCrow.activeDatabase.words.Find(x => x.word == word);

    // A component on an object of that name anywhere in the scene, shown or not.
    public T Hidden<T>(string name) where T : Component => Search<T>(host.scene.canvas, name);

    static T Search<T>(Transform t, string name) where T : Component
    {
        if (t.name == name && t.GetComponent<T>() != null)
            return t.GetComponent<T>();
        for (int i = 0; i < t.childCount; i++)
        {
            T found = Search<T>(t.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    public void Dispose()
    {
        Directory.Delete(data, true);
    }
}
