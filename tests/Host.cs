using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays Unity's part for a test: an empty world, a new game's data, a save file of its own.</summary>
public abstract class Host
{
    protected Host()
    {
        Engine.Reset();
        typeof(gameData).TypeInitializer.Invoke(null, null);
        PlayerPrefs.path = Path.GetTempFileName();
    }

    protected static void Frames(float seconds, float step = 0.05f)
    {
        for (int i = 0; i < System.Math.Round(seconds / step); i++)
        {
            Engine.Step(step);
        }
    }

    protected static string Scenes()
    {
        var names = new string[SceneManager.sceneCount];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = SceneManager.GetSceneAt(i).name;
        }
        return string.Join(", ", names);
    }
}
