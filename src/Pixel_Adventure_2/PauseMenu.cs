/*
 * Escape toggles a pause state shared through gameData.isPaused. The state shows or hides the menu
 * and the cursor and sets Time.timeScale to 0 or 1. LoadMenu saves the gameData fields to
 * PlayerPrefs, unloads the current room scene and additively loads the start screen, build index
 * 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{

    public GameObject pauseMenuUI;

    void Update()
    {
        // The toggle is disabled on an object named "CanvasDie".
        if (Input.GetKeyDown(KeyCode.Escape) && name != "CanvasDie") {
            if (gameData.isPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    void Resume()
    {
        Cursor.visible = false;
        gameData.isPaused = false;
        pauseMenuUI.SetActive(false);
        // Update still runs while timeScale is 0, which is why Escape can resume the game from the
        // paused state.
        Time.timeScale = 1f;
    }

    void Pause()
    {
        gameData.isPaused = true;
        Cursor.visible = true;
        pauseMenuUI.SetActive(true);
        Time.timeScale = 0f;
    }

    public void LoadMenu(){
        Cursor.visible = true;
        // Time is restored before leaving so the start screen is not frozen at timeScale 0.
        Time.timeScale = 1f;
        gameData.isPaused = false;
        // prevRoom must take lastRoom before lastRoom is overwritten with "StartScreen". Swapping
        // these two lines would lose the room.
        gameData.prevRoom = gameData.lastRoom;
        gameData.lastRoom = "StartScreen";
        // Everthing below will be the set way for playerprefs
        PlayerPrefs.SetInt("lives", gameData.lives);
        PlayerPrefs.SetInt("coins", gameData.coins);
        // PlayerPrefs has no boolean setter, so flags are stored through PlayerPrefsWrapper.
        PlayerPrefsWrapper.SetBool("bossTrigger", gameData.bossTrigger);
        PlayerPrefsWrapper.SetBool("isListen", gameData.isListen);
        PlayerPrefsWrapper.SetBool("doubleJump", gameData.doubleJump);
        PlayerPrefsWrapper.SetBool("dash", gameData.dash);
        PlayerPrefsWrapper.SetBool("hasKey", gameData.hasKey);
        PlayerPrefsWrapper.SetBool("hasBeatProtectorOfTheForest", gameData.hasBeatProtectorOfTheForest);
        PlayerPrefsWrapper.SetBool("hasBeatGrasslandsKing", gameData.hasBeatGrasslandsKing);
        PlayerPrefsWrapper.SetBool("hasBeatLastDefender", gameData.hasBeatLastDefender);
        PlayerPrefsWrapper.SetBool("ShowControls", gameData.ShowControls);
        PlayerPrefsWrapper.SetBool("hasLeftSpawn", gameData.hasLeftSpawn);
        PlayerPrefsWrapper.SetBool("UnloadedOldScenes", gameData.UnloadedOldScenes);
        PlayerPrefsWrapper.SetBool("JustClickedBack", gameData.JustClickedBack);
        PlayerPrefs.SetString("lastBorder", gameData.lastBorder);
        PlayerPrefs.SetString("lastSignificantGameArea", gameData.lastSignificantGameArea);
        PlayerPrefs.SetString("lastRoom", gameData.lastRoom);
        PlayerPrefs.SetString("prevRoom", gameData.prevRoom);
        int last = SceneManager.sceneCount - 1;
        // Picks the non-Music scene among the last two, in the same way NextRoom does.
        if (SceneManager.GetSceneAt(last - 1).name != "Music")
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(last - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        else
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(last), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        Resources.UnloadUnusedAssets(); 
        
        //Start Screen
        SceneManager.LoadScene(0, LoadSceneMode.Additive);
    }
}
