/*
 * Moves the player between rooms that are loaded as additive scenes, keeping a scene named "Music"
 * loaded alongside them. A border's trigger only acts once the shared hasLeftSpawn flag is true.
 * Any collider leaving any border's trigger sets that flag. NextArea then saves the border's name
 * and position into the static gameData fields and requests an unload of the current room scene.
 * It picks the next build index from two if/else chains keyed on the room's build index and the
 * border object's name. The first chain matches "Border" names and the second matches "Spawn"
 * names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class NextRoom : MonoBehaviour
{
    /// <summary>
    /// Cached in Start, so it must run before NextArea can read the border position.
    /// </summary>
    private Transform t;
    // Start is called before the first frame update
    void Start()
    {
        // Every border's Start clears this static flag. A border the player overlaps when a room
        // loads therefore does not fire straight away; crossing only counts after some collider
        // has left one of these triggers.
        gameData.hasLeftSpawn = false;
        t = GetComponent<Transform>();
    }

    /// <summary>
    /// Only a GameObject named exactly "Player" causes a transition. The border's own GameObject
    /// name, not the player's, is what NextArea uses to choose the destination.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player"){
            if (gameData.hasLeftSpawn){
            NextArea(gameObject.name);
            }
        }
    }
    /// <summary>
    /// There is no name check here, so any collider exiting the trigger sets the flag, not only the
    /// player.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        gameData.hasLeftSpawn = true;
    }


    /// <summary>
    /// Takes the name of the border that was crossed. It records where the player left, unloads the
    /// current room, and additively loads the scene that the pair (current room build index, border
    /// name) maps to.
    /// </summary>
    private void NextArea(string name)
    {
        // This flag stays false while the unload is being requested. UnloadSceneAsync only starts
        // an asynchronous operation, so a true value later means the request was made, not that
        // the scene is gone.
        gameData.UnloadedOldScenes = false;
        gameData.lastBorder = name;
        gameData.lastBorderPosition = t.position;
        // The room whose build index is tested below is the scene at index 0, unless index 0 is
        // "Music". Example: loaded scenes [Music, room 6] give plusOne = 1, and
        // GetSceneAt(1).buildIndex is 6.
        string sceneName = SceneManager.GetSceneAt(0).name;
        int plusOne = 0;
        if (sceneName == "Music") { plusOne = 1; }
        // The non-Music scene among the last two is unloaded. [Music, A] gives last = 1; scene 0
        // is Music, so scene 1 (A) goes. [A, Music] gives last = 1; scene 0 is A, so A goes. With
        // only one scene loaded, last = 0 and nothing is unloaded.
        int last = SceneManager.sceneCount - 1;
        if (last >= 1 ) {
            if(SceneManager.GetSceneAt(last-1).name != "Music")
            {
                SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(last - 1),UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            }
            else
            {
                SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(last), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
            }
            
            // Frees assets left unreferenced by the unload. It only runs when an unload was
            // actually requested.
            Resources.UnloadUnusedAssets();  
        }
        // Set to true even when nothing was unloaded.
        gameData.UnloadedOldScenes = true;
        //Set up: Spawn to Border
        if (SceneManager.GetSceneAt(plusOne).buildIndex == 1 && name == "Border0")
        {
            // The first branch that matches wins. Only this branch needs the exact name "Border0";
            // every later branch accepts any name containing its tag. Example: in room 1, a border
            // named "Border2" skips the first two branches and loads scene 6. Additive mode leaves
            // Music loaded alongside the new room.
            SceneManager.LoadScene(2, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 1 && name.Contains("Border1"))
        {
            SceneManager.LoadScene(3, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 2 && name.Contains("Border0"))
        {
            // Some rooms have more than one exit. Room 6 leads to 7 through "Border1" and to 11
            // through "Border0".
            SceneManager.LoadScene(4, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 3 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(5, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 1 && name.Contains("Border2"))
        {
            SceneManager.LoadScene(6, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 6 && name.Contains("Border1"))
        {
            SceneManager.LoadScene(7, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 7 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(8, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 8 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(9, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 9 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(10, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 6 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(11, LoadSceneMode.Additive);
            // lastSignificantGameArea changes on only four transitions: into 11 ("Forest"), 21
            // ("Grasslands"), 27 ("Clouds") and 33 ("Caves"). Every other move leaves the previous
            // value in place.
            gameData.lastSignificantGameArea = "Forest";
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 4 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(12, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 12 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(13, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 13 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(14, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 14 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(15, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 15 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(16, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 16 && name.Contains("Border1"))
        {
            // Room 16 splits: "Border1" goes to 17 and "Border0" goes to 22. Room 17 then splits
            // again into 18 and 19.
            SceneManager.LoadScene(17, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 17 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(18, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 17 && name.Contains("Border1"))
        {
            SceneManager.LoadScene(19, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 19 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(20, LoadSceneMode.Additive);

        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 20 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(21, LoadSceneMode.Additive);
            gameData.lastSignificantGameArea = "Grasslands";
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 16 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(22, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 22 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(23, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 5 && name.Contains("Border0"))
        {
            // Room 5 continues to 24, 25, 26 and then 27. Each step goes through a name containing
            // "Border0".
            SceneManager.LoadScene(24, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 24 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(25, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 25 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(26, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 26 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(27, LoadSceneMode.Additive);
            gameData.lastSignificantGameArea = "Clouds";
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 10 && name.Contains("Border0"))
        {
            // Room 10 starts the last run, 28 through 33, again through "Border0" names.
            SceneManager.LoadScene(28, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 28 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(29, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 29 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(30, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 30 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(31, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 31 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(32, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 32 && name.Contains("Border0"))
        {
            SceneManager.LoadScene(33, LoadSceneMode.Additive);
            // This is the last forward link. Reaching 33 records "Caves".
            gameData.lastSignificantGameArea = "Caves";
        }
        //Set Up: Border to Spawn
        if (SceneManager.GetSceneAt(plusOne).buildIndex == 2 && name.Contains("Spawn0"))
        {
            // This is a separate if chain, not an else of the first one, so it is always evaluated
            // after the forward chain. It maps a room and a "Spawn" name back to an earlier build
            // index. For example, leaving room 7 through "Spawn0" loads 6.
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 3 && name.Contains("Spawn0"))
        {
            // More than one room can lead back to the same index: 2, 3 and 6 each return to 1.
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 4 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(2, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 5 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(3, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 6 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 7 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(6, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 8 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(7, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 9 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(8, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 10 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(9, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 11 && name.Contains("Span0"))
        {
            SceneManager.LoadScene(6, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 13 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(12, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 16 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(15, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 17 && name.Contains("Spawn1"))
        {
            // Room 17 is the one case that tests for "Spawn1" when returning to 16.
            SceneManager.LoadScene(16, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 18 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(17, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 19 && name.Contains("Spawn0"))
        {
            // Rooms 18 and 19 both return to 17, matching the two forward exits out of 17.
            SceneManager.LoadScene(17, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 20 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(19, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 21 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(20, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 22 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(16, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 23 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(22, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 25 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(24, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 24 && name.Contains("Spawn0"))
        {
            // Room 24 returns to 5, the room that loads it through "Border0".
            SceneManager.LoadScene(5, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 26 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(25, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 27 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(26, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 28 && name.Contains("Spawn0"))
        {
            // Room 28 returns to 10, which mirrors the forward link from 10 to 28.
            SceneManager.LoadScene(10, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 29 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(28, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 30 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(29, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 30 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(29, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 31 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(30, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 32 && name.Contains("Spawn0"))
        {
            SceneManager.LoadScene(31, LoadSceneMode.Additive);
        }
        else if (SceneManager.GetSceneAt(plusOne).buildIndex == 33 && name.Contains("Spawn0"))
        {
            // If neither chain matches the name, no scene is loaded, even though the old room's
            // unload has already been requested.
            SceneManager.LoadScene(32, LoadSceneMode.Additive);
        }

    }
}
