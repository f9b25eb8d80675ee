using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on the menu as the start opens it, with PlayerPrefs cleared and the player's
/// log caught.
/// </summary>
public abstract class Play
{
    readonly StringWriter log = new StringWriter();

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Console.SetError(log);
        Program.Open();
    }

    /// <summary>
    /// Plays the actions as the start reads them and gives the last screen.
    /// </summary>
    protected static string Act(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Act(line);
        }
        return Program.Screen();
    }

    protected static T Find<T>() where T : Object
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected int Logged(string line)
    {
        return log.ToString().Split('\n').Count(l => l.Trim() == line);
    }
}
