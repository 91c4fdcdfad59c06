using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Host
{
    [Fact]
    public void StartScreenShowsTheCursorAndLoadsTheMusicOnce()
    {
        Cursor.visible = false;
        new GameObject("Main Menu").AddComponent<MainMenu>();
        Frames(0.1f);
        Assert.True(Cursor.visible);
        Assert.Equal("StartScreen, Music", Scenes());

        // Music already first: not loaded again
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(0), UnloadSceneOptions.None);
        SceneManager.LoadScene(0, LoadSceneMode.Additive);
        Frames(0.05f);
        new GameObject("Main Menu").AddComponent<MainMenu>();
        Frames(0.1f);
        Assert.Equal("Music, StartScreen", Scenes());
    }
}
