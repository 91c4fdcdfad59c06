/*
 * Menu button handlers that swap the menu scene for another scene while keeping a scene named
 * "Music" loaded, and that move progress between the static gameData fields and PlayerPrefs.
 * startGame resets gameData to new-game values, LoadSave fills it from PlayerPrefs and picks the
 * scene to load from the saved area, and Quit writes the same keys back before exiting. Each scene
 * switch unloads one loaded scene chosen by the same "Music" check, frees unused assets and loads
 * the next scene additively, so scenes are stacked rather than replaced.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour
{
    string sceneName;
    int idx;
    private void Start()
    {
        // Records the first loaded scene's name; idx becomes 1 when that scene is "Music" and
        // stays 0 otherwise.
        sceneName = SceneManager.GetSceneAt(0).name;
        idx = 0;
        if (sceneName == "Music")
        {
            idx = 1;
        }
    }

    public void startGame()
    {
        // Index of the last loaded scene. If the scene just before it is not "Music", that earlier
        // scene is unloaded, otherwise the last one is: with scenes [Music, StartScreen], tempIdx
        // is 1, index 0 is Music, so index 1 is unloaded.
        int tempIdx = SceneManager.sceneCount - 1;
        //2nd idx because first scene will by "Music"
        if (SceneManager.GetSceneAt(tempIdx - 1).name != "Music")
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(tempIdx - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        else
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(tempIdx), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        Resources.UnloadUnusedAssets();
        
        // Build index 1 is added on top of the scenes still loaded; LoadScene completes in the
        // next frame, so the resets below are in place before that scene's objects start.
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
        //reset game data for a new game
        gameData.lives = 5;
        gameData.coins = 0;
        gameData.lastBorder = "Generic";
        gameData.bossTrigger = false;
        gameData.hasLeftSpawn = false;
        gameData.isListen = false;
        gameData.doubleJump = false;
        gameData.dash = false;
        gameData.hasKey = false;
        // lastRoom copies the area, so both begin as "StartScreen", which LoadSave maps back to
        // build index 1.
        gameData.lastSignificantGameArea = "StartScreen";
        gameData.lastRoom = gameData.lastSignificantGameArea;
        gameData.prevRoom = "Null";
        gameData.hasBeatProtectorOfTheForest = false;
        gameData.hasBeatGrasslandsKing = false;
        gameData.hasBeatLastDefender = false;
        gameData.ShowControls = false;
        gameData.JustClickedBack = false;
        gameData.UnloadedOldScenes = false;

        
    }

    /// <summary>
    /// Restores gameData from PlayerPrefs, then swaps the menu scene for the scene of the saved
    /// area. Each key matches one written by Quit; lives and the string reads fall back to the same
    /// values startGame sets when no save exists, and coins falls back to 0.
    /// </summary>
    public void LoadSave()
    {
        //checks to see how many scenes are currently loaded
        int loadScenesLen = SceneManager.sceneCount - 1;

        //load data from player prefs to game data from your last play session on the current computer you are using
        //just switch variables one by one (rather than using a loop) since the types of the variables need to be specified
        gameData.lives = PlayerPrefs.GetInt("lives", 5);
        gameData.coins = PlayerPrefs.GetInt("coins");
        gameData.bossTrigger = PlayerPrefsWrapper.GetBool("bossTrigger");
        gameData.isListen = PlayerPrefsWrapper.GetBool("isListen");
        gameData.doubleJump = PlayerPrefsWrapper.GetBool("doubleJump");
        gameData.dash = PlayerPrefsWrapper.GetBool("dash");
        gameData.hasKey = PlayerPrefsWrapper.GetBool("hasKey");
        gameData.hasBeatProtectorOfTheForest = PlayerPrefsWrapper.GetBool("hasBeatProtectorOfTheForest");
        gameData.hasBeatGrasslandsKing = PlayerPrefsWrapper.GetBool("hasBeatGrasslandsKing");
        gameData.hasBeatLastDefender = PlayerPrefsWrapper.GetBool("hasBeatLastDefender");
        gameData.ShowControls = PlayerPrefsWrapper.GetBool("ShowControls");
        gameData.hasLeftSpawn = PlayerPrefsWrapper.GetBool("hasLeftSpawn");
        gameData.UnloadedOldScenes = PlayerPrefsWrapper.GetBool("UnloadedOldScenes");
        gameData.JustClickedBack = PlayerPrefsWrapper.GetBool("JustClickedBack");
        gameData.lastBorder = PlayerPrefs.GetString("lastBorder", "Generic");
        gameData.lastSignificantGameArea = PlayerPrefs.GetString("lastSignificantGameArea", "StartScreen");
        gameData.lastRoom = PlayerPrefs.GetString("lastRoom", "StartScreen");
        gameData.prevRoom = PlayerPrefs.GetString("prevRoom", "Null");


        if (SceneManager.GetSceneAt(loadScenesLen - 1).name != "Music")
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(loadScenesLen - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        else
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(loadScenesLen), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        Resources.UnloadUnusedAssets();
        //data saved position
        if (gameData.lastSignificantGameArea == "Forest" || gameData.lastSignificantGameArea == "StartScreen")
        {
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
        }
        else if (gameData.lastSignificantGameArea == "Grasslands")
        {
            SceneManager.LoadScene(21, LoadSceneMode.Additive);
        }
        else if (gameData.lastSignificantGameArea == "Clouds")
        {
            SceneManager.LoadScene(27, LoadSceneMode.Additive);

        }
        else if (gameData.lastSignificantGameArea == "Caves")
        {
            SceneManager.LoadScene(33, LoadSceneMode.Additive);
        }
        

    }

    /// <summary>
    /// Swaps the menu scene for build index 35 with the same unload choice as startGame; no
    /// gameData field changes here.
    /// </summary>
    public void showControls()
    {
        int loadScenesLen = SceneManager.sceneCount - 1;
        if (SceneManager.GetSceneAt(loadScenesLen - 1).name != "Music")
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(loadScenesLen - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            Resources.UnloadUnusedAssets();
        }
        else
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(loadScenesLen), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            Resources.UnloadUnusedAssets();
        }
        SceneManager.LoadScene(35, LoadSceneMode.Additive);


    }

    /// <summary>
    /// Sets JustClickedBack before anything else, so it is already true when build index 0 loads in
    /// the next frame.
    /// </summary>
    public void back()
    {
        gameData.JustClickedBack = true;
        int loadScenesLen = SceneManager.sceneCount - 1;
        if (SceneManager.GetSceneAt(loadScenesLen - 1).name != "Music")
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(loadScenesLen - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            Resources.UnloadUnusedAssets();
        }
        else
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(loadScenesLen), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            Resources.UnloadUnusedAssets();
        }

        SceneManager.LoadScene(0, LoadSceneMode.Additive);

    }

    /// <summary>
    /// Copies every gameData field that LoadSave reads into PlayerPrefs under the same key, then
    /// quits. Application.Quit does nothing in the editor, but the PlayerPrefs values are still
    /// set.
    /// </summary>
    public void Quit()
    {
        //save every data to playerPrefs
        PlayerPrefs.SetInt("lives", gameData.lives);
        PlayerPrefs.SetInt("coins", gameData.coins);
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
        
        Application.Quit();
    }
}
