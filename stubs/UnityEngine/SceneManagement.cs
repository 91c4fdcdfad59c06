// A plain stand-in for the Unity engine, not Unity itself: the build's scene list and the loaded scenes.
// Scenes hold no objects here; the host builds a room's objects. Loads and unloads take effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public enum UnloadSceneOptions { None, UnloadAllEmbeddedSceneObjects }

    public struct Scene
    {
        public int buildIndex { get; }
        public string name => SceneManager.Names[buildIndex];

        internal Scene(int buildIndex) => this.buildIndex = buildIndex;
    }

    public static class SceneManager
    {
        static string[] names;
        static readonly List<int> loaded = new List<int> { 0 };
        static readonly List<Action> pending = new List<Action>();

        // ProjectSettings/Scenes.txt beside the running assembly: one name a line, the build index counted from 0.
        internal static string[] Names => names ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Scenes.txt"));

        public static int sceneCount => loaded.Count;

        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);

        public static Scene GetActiveScene() => GetSceneAt(0);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => pending.Add(() =>
        {
            if (mode == LoadSceneMode.Single)
            {
                loaded.Clear();
            }
            loaded.Add(sceneBuildIndex);
        });

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Names, sceneName), LoadSceneMode.Single);

        public static void UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => pending.Add(() => loaded.Remove(scene.buildIndex));

        internal static void Apply()
        {
            pending.ForEach(change => change());
            pending.Clear();
        }

        internal static void Reset()
        {
            loaded.Clear();
            loaded.Add(0);
            pending.Clear();
        }
    }
}
