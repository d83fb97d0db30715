// Test helper: a fresh PlayerPrefs file and a fresh start of the example for each test; the test
// then plays with the example's commands, as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
    public readonly List<string> log = new List<string>();
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    // prefs: keys stored before the start, as an earlier run would have left them
    public Play(params (string key, object value)[] prefs)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        File.WriteAllLines(prefsFile, Array.ConvertAll(prefs, p => p.key + "\t" + Convert.ToString(p.value, System.Globalization.CultureInfo.InvariantCulture)));
        Host.log = log.Add;
        Commands.Start();
    }

    // runs the commands; returns what they printed
    public string Run(params string[] lines)
    {
        var output = new List<string>();
        foreach (string line in lines) output.Add(Commands.Run(line));
        return string.Join("\n", output);
    }

    public GameObject Get(string name) { return Commands.Find(name); }
    public T Get<T>(string name) { return Commands.Find(name).GetComponent<T>(); }
    public string Text(string name) { return Get<Text>(name).text; }
    public bool Active(string name) { return Get(name).activeInHierarchy; }

    // a private field of a script, as `show` prints it
    public object Field<T>(string obj, string field)
    {
        return typeof(T).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            .GetValue(Get<T>(obj));
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }
}
