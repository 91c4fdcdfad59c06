/*
 * Places the object this component sits on when a scene starts. It picks a target from two
 * inspector-set arrays of transforms, based on the text in gameData.lastBorder, the room name in
 * gameData.lastRoom and the build index of a loaded scene. Start runs a fixed sequence of checks,
 * and the first match sets the position and returns, so the order of the checks decides which one
 * wins. Some matches also set gameData.hasLeftSpawn to true. If nothing matches, a fallback picks
 * slot 0, 1 or 2 from the digit found in lastBorder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controllers player spawning at the right location depending of what door the player entered
/// through
/// </summary>
public class PlayerSpawn : MonoBehaviour
{
    /// <summary>
    /// Targets used when lastBorder names a border rather than a spawn. The fallback can read index
    /// 2, so it needs three entries wherever a "2" can arrive.
    /// </summary>
    [SerializeField] private Transform[] spawnerLocation;
    /// <summary>
    /// Targets used when lastBorder contains "Spawn". Index 2 is read both by the build-index-1
    /// case and by the fallback.
    /// </summary>
    [SerializeField] private Transform[] borderLocation;
    private Transform playerLocation;

    /// <summary>
    /// Start is called before first frame update
    /// </summary>
    void Start()
    {
        // Cached once here and written by every branch below.
        playerLocation = GetComponent<Transform>();

        // If the first loaded scene is named "Music", every build-index check below reads the
        // second loaded scene instead of the first.
        string sceneName = SceneManager.GetSceneAt(0).name;
        int spawnLocation = 0;

        if (sceneName == "Music")
        {
            spawnLocation = 1;
        }

        // Logs the three gameData values on every Start, before any position is chosen.
        Debug.Log("Last Border: " + gameData.lastBorder + ". Last Room: " + gameData.lastRoom + ". Prev Room: " + gameData.prevRoom);
        // The three checks for build index 1 go from specific to general: the two lastRoom tests
        // must come before the check at 49, or it would catch them first. For example, "Spawn0"
        // coming from "Forest 3" lands on borderLocation[1].
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn") && gameData.lastRoom == "Forest 3")
        {
            // First room "Forest1"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 1)
            {
                // Only x and y are copied, so after the Vector2-to-Vector3 conversion the object's
                // z becomes 0.
                playerLocation.position = new Vector2(borderLocation[1].position.x, borderLocation[1].position.y);
                return;
            }
        }
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn") && gameData.lastRoom == "Forest 2")
        {
            // First room "Forest1"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 1)
            {
                playerLocation.position = new Vector2(borderLocation[0].position.x, borderLocation[0].position.y);
                return;
            }
        }
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn"))
        {
            // First room "Forest1"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 1)
            {
                // Places the object 2 units left of and 3 units above the border; a border at (10,
                // 4) gives (8, 7). It also records that the spawn has been left.
                playerLocation.position = new Vector2(borderLocation[2].position.x - 2, borderLocation[2].position.y + 3);
                gameData.hasLeftSpawn = true;
                return;
            }
        }
        // Border Room 1 to 2
        if (gameData.lastBorder.Contains("2") && gameData.lastBorder.Contains("Border"))
        {
            // Room "Forest2"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 6)
            {
                // All tests are substring matches, so any lastBorder containing both "2" and
                // "Border" matches here in build index 6.
                playerLocation.position = spawnerLocation[0].position;
                return;
            }
        }
        // Spawn Room 2
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn"))
        {
            // Room "Forest2"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 6)
            {
                // In build index 6, arriving from "Spawn0" puts the object on borderLocation[1]
                // itself, with no offset.
                playerLocation.position = borderLocation[1].position;
                return;
            }
        }
        // Border Room 2 to 1
        if (gameData.lastBorder.Contains("1") && gameData.lastBorder.Contains("Border"))
        {
            // Room "Forest1"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 7)
            {
                playerLocation.position = spawnerLocation[0].position;
                return;
            }
        }
        // Spawn Room 1
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Span"))
        {
            // Room "Forest2"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 6)
            {
                playerLocation.position = borderLocation[0].position;
                return;
            }
        }
        // Border 1 to Boss 1
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn"))
        {
            // Room 2 (Boss Battle)
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 8)
            {
                // Uses the same left-2, up-3 offset as above, but from borderLocation[0], for
                // build index 8.
                playerLocation.position = new Vector2(borderLocation[0].position.x - 2, borderLocation[0].position.y + 3);
                gameData.hasLeftSpawn = true;
                return;
            }
        }
        // CLOUDS
        if (gameData.lastBorder.Contains("1") && gameData.lastBorder.Contains("Spawn"))
        {
            // Room 2 (Boss Battle)
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 16)
            {
                // In build index 16, a lastBorder containing "1" and "Spawn" uses the offset from
                // borderLocation[1] and sets hasLeftSpawn.
                playerLocation.position = new Vector2(borderLocation[1].position.x - 2, borderLocation[1].position.y + 3);
                gameData.hasLeftSpawn = true;
                return;
            }
        }
        // Border  Clouds 1 to 2
        if (gameData.lastBorder.Contains("1") && gameData.lastBorder.Contains("Border"))
        {
            // Room "CloudsStart"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 17)
            {
                // In build index 17, crossing a "1" border puts the object on the first spawner
                // point.
                playerLocation.position = new Vector2(spawnerLocation[0].position.x, spawnerLocation[0].position.y);
                return;
            }
        }
        // Spawn Clouds 2
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn"))
        {
            // Room "CloudsStart"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 17)
            {
                playerLocation.position = new Vector2(borderLocation[1].position.x, borderLocation[1].position.y);
                return;
            }
        }
        // Border 2 to Boss 2
        if (gameData.lastBorder.Contains("0") && gameData.lastBorder.Contains("Spawn"))
        {
            // Room "CloudsBoss"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 28)
            {
                // In build index 28, this uses the same offset placement as the build-index-8
                // case.
                playerLocation.position = new Vector2(borderLocation[0].position.x - 2, borderLocation[0].position.y + 3);
                gameData.hasLeftSpawn = true;
                return;
            }
        }
        // Border 1 to 2
        if (gameData.lastBorder.Contains("1") && gameData.lastBorder.Contains("Border"))
        {
            // Room "Forest2"
            if (SceneManager.GetSceneAt(spawnLocation).buildIndex == 3)
            {
                playerLocation.position = new Vector2(spawnerLocation[0].position.x, spawnerLocation[0].position.y);
                return;
            }
        }
        // RE-DO SPAWN
        if(gameData.lastBorder.Contains("Spawn"))
        {
            // This fallback covers any scene the checks above did not handle. Digits are tested in
            // the order 0, 1, 2, so "Spawn12" uses index 1. If lastBorder has none of these
            // digits, the object keeps its scene position.
            if (gameData.lastBorder.Contains("0"))
            {
                playerLocation.position = borderLocation[0].position;
            } else if (gameData.lastBorder.Contains("1"))
            {
                playerLocation.position = borderLocation[1].position;
            } else if (gameData.lastBorder.Contains("2"))
            {
                playerLocation.position = borderLocation[2].position;
            }
        } else
        {
            // Without "Spawn", the same digit order picks from spawnerLocation, so "Border2" lands
            // on spawnerLocation[2].
            if (gameData.lastBorder.Contains("0"))
            {
                playerLocation.position = spawnerLocation[0].position;
            } else if (gameData.lastBorder.Contains("1"))
            {
                playerLocation.position = spawnerLocation[1].position;
            } else if (gameData.lastBorder.Contains("2"))
            {
                playerLocation.position = spawnerLocation[2].position;
            }
        }
    }
    
}
