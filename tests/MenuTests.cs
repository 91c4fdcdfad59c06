/*
 * Drives the start screen, the controls screen and the pause menu through their public button
 * methods, then checks which scenes are left loaded, which gameData fields were reset or kept, and
 * what PlayerPrefs holds. Each test builds its menu with Menu(), which adds MainMenu and StartMenu
 * to a fresh object and runs two 0.05 s steps so their start-up code can load Music or skip it.
 * Scenes() lists scenes in load order, so the order in each expected string shows whether Music
 * was already present before the menu scene. Every test starts from launch values and an empty
 * save file of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Host
{
    StartMenu Menu()
    {
        var menu = new GameObject("Main Menu");
        menu.AddComponent<MainMenu>();
        var start = menu.AddComponent<StartMenu>();
        Frames(0.1f);
        return start;
    }

    [Fact]
    public void StartScreenShowsTheCursorAndLoadsTheMusicOnce()
    {
        // The cursor is hidden beforehand, so the assertion shows that the start screen turned it
        // on.
        Cursor.visible = false;
        Menu();
        Assert.True(Cursor.visible);
        // StartScreen comes before Music here, so the menu added Music itself.
        Assert.Equal("StartScreen, Music", Scenes());

        // Music already first: not loaded again
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(0), UnloadSceneOptions.None);
        // Build index 0 is loaded behind Music, so Music is now scene 0, and the second menu must
        // not add another.
        SceneManager.LoadScene(0, LoadSceneMode.Additive);
        Frames(0.05f);
        Menu();
        Assert.Equal("Music, StartScreen", Scenes());
    }

    [Fact]
    public void BackFromAnotherScreenOnlyClearsJustClickedBack()
    {
        // With JustClickedBack already set, the menu is expected to load no Music and to clear the
        // flag.
        gameData.JustClickedBack = true;
        Menu();
        Assert.Equal("StartScreen", Scenes());
        Assert.False(gameData.JustClickedBack);
    }

    [Fact]
    public void NewGameUnloadsTheMenuLoadsTheFirstRoomAndResetsTheGame()
    {
        var menu = Menu();
        // Every field that New Game resets gets a non-default value first, so each assertion below
        // shows a reset and not an untouched default.
        gameData.lives = 2;
        gameData.lastBorder = "Border1";
        gameData.doubleJump = gameData.dash = gameData.hasKey = gameData.bossTrigger = true;
        gameData.hasBeatProtectorOfTheForest = gameData.hasBeatGrasslandsKing = gameData.hasBeatLastDefender = true;
        gameData.lastSignificantGameArea = gameData.lastRoom = gameData.prevRoom = "Caves";

        menu.startGame();
        // One step lets the scene loads requested by startGame take effect.
        Frames(0.05f);

        Assert.Equal("Music, Forest 1", Scenes());
        Assert.Equal(5, gameData.lives);
        Assert.Equal("Generic", gameData.lastBorder);
        Assert.False(gameData.doubleJump || gameData.dash || gameData.hasKey || gameData.bossTrigger);
        Assert.False(gameData.hasBeatProtectorOfTheForest || gameData.hasBeatGrasslandsKing || gameData.hasBeatLastDefender);
        // prevRoom is reset to the string "Null", not to a null reference.
        Assert.Equal(("StartScreen", "StartScreen", "Null"), (gameData.lastSignificantGameArea, gameData.lastRoom, gameData.prevRoom));
    }

    [Fact]
    public void ControlsAndBackReturnToTheStartScreenWithoutASecondMusic()
    {
        var menu = Menu();
        menu.showControls();
        Frames(0.05f);
        Assert.Equal("Music, Controls", Scenes());

        // back sets JustClickedBack before the next menu start reads it; that start then clears it
        // and adds no second Music.
        menu.back();
        Assert.True(gameData.JustClickedBack);
        Frames(0.05f);
        Menu();
        Assert.Equal("Music, StartScreen", Scenes());
        Assert.False(gameData.JustClickedBack);
    }

    [Fact]
    public void QuitSavesEveryFieldThatOutlivesARestart()
    {
        var menu = Menu();
        // dash and prevRoom are left at launch values, so the checks below also show that
        // untouched fields are written.
        gameData.lives = 3;
        gameData.doubleJump = gameData.hasBeatGrasslandsKing = true;
        gameData.lastBorder = "Border0";
        gameData.lastSignificantGameArea = "Clouds";
        gameData.lastRoom = "Clouds 25";

        menu.Quit();
        Assert.True(Application.isQuitting);

        PlayerPrefs.path = PlayerPrefs.path;
        Assert.Equal(3, PlayerPrefs.GetInt("lives"));
        Assert.Equal(1, PlayerPrefs.GetInt("doubleJump"));
        Assert.Equal(0, PlayerPrefs.GetInt("dash"));
        // hasBeatGrasslandsKing is read through PlayerPrefsWrapper.GetBool, while doubleJump is
        // read as the int 1.
        Assert.True(PlayerPrefsWrapper.GetBool("hasBeatGrasslandsKing"));
        Assert.Equal("Border0", PlayerPrefs.GetString("lastBorder"));
        Assert.Equal("Clouds", PlayerPrefs.GetString("lastSignificantGameArea"));
        Assert.Equal("Clouds 25", PlayerPrefs.GetString("lastRoom"));
        Assert.Equal("Null", PlayerPrefs.GetString("prevRoom"));
    }

    [Fact]
    public void ContinueReadsTheSaveAndLoadsTheAreasCheckpoint()
    {
        // No save yet: a new game's values and its first room
        Menu().LoadSave();
        Frames(0.05f);
        Assert.Equal("Music, Forest 1", Scenes());
        Assert.Equal((5, "Generic", "StartScreen"), (gameData.lives, gameData.lastBorder, gameData.lastRoom));
        // Restart between the two halves gives launch values and a fresh, empty save file.
        Restart();

        gameData.lives = 2;
        gameData.dash = true;
        gameData.lastBorder = "Spawn0";
        gameData.lastSignificantGameArea = "Clouds";
        Menu().Quit();
        // The save path is kept across Restart, so the next menu reads what Quit wrote while
        // gameData is back at launch values.
        var save = PlayerPrefs.path;
        Restart();
        PlayerPrefs.path = save;

        Menu().LoadSave();
        Frames(0.05f);

        // A Clouds save is expected to resume in Clouds 27.
        Assert.Equal("Music, Clouds 27", Scenes());
        // doubleJump stays false and dash is true, so these values came from the save and not from
        // leftover state.
        Assert.Equal((2, true, false, "Spawn0"), (gameData.lives, gameData.dash, gameData.doubleJump, gameData.lastBorder));
    }

    [Fact]
    public void EscapePausesAndResumesAndTheMenuButtonSavesAndLeaves()
    {
        Room(3);
        // Two PauseMenu components share one UI object; each Escape tap must still toggle the
        // pause exactly once.
        var ui = new GameObject("PauseMenu");
        ui.SetActive(false);
        var pause = Thing("Canvas").AddComponent<PauseMenu>();
        pause.pauseMenuUI = ui;
        Thing("CanvasDie").AddComponent<PauseMenu>().pauseMenuUI = ui;
        Cursor.visible = false;

        Tap(KeyCode.Escape);
        Assert.True(gameData.isPaused && ui.activeSelf && Cursor.visible);
        Assert.Equal(0, Time.timeScale);
        Tap(KeyCode.Escape);
        Assert.False(gameData.isPaused || ui.activeSelf || Cursor.visible);
        Assert.Equal(1, Time.timeScale);

        gameData.lastRoom = "Forest 3";
        gameData.lives = 4;
        // The game is paused before LoadMenu, so the test sees LoadMenu restore timeScale and
        // clear isPaused.
        Tap(KeyCode.Escape);
        pause.LoadMenu();
        Frames(0.05f);
        Assert.Equal("Music, StartScreen", Scenes());
        // LoadMenu moves the old lastRoom into prevRoom and sets lastRoom to StartScreen.
        Assert.Equal((1f, false, "StartScreen", "Forest 3"), (Time.timeScale, gameData.isPaused, gameData.lastRoom, gameData.prevRoom));
        Assert.Equal(4, PlayerPrefs.GetInt("lives"));
        // The save holds the room name after that change, not the "Forest 3" set above.
        Assert.Equal("StartScreen", PlayerPrefs.GetString("lastRoom"));
    }
}
