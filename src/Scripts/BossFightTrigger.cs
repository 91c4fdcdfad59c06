/*
 * Starts a boss fight once, when the trigger zone is entered, unless the named boss is already
 * recorded as beaten. Starting the fight hides the spawn and border objects, sets the global boss
 * flag, and fades the canvas in for five seconds before fading it back out.
 */
using UnityEngine;

public class BossFightTrigger : MonoBehaviour
{

    [SerializeField]
    private GameObject spawn;

    [SerializeField]
    private GameObject border;

    [SerializeField]
    private string boss;

    public FadeCanvas fadeCanvas;

    private bool hasTriggered;

    // Start is called before the first frame update
    void Start()
    {
        fadeCanvas = FindObjectOfType<FadeCanvas>();
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("BossTrigger") && !hasTriggered) {
            // The empty branches skip bosses that are already beaten. hasTriggered stays false in
            // that case, so the check runs again on each entry.
            if (boss == "ProtectorOfTheForest" && gameData.hasBeatProtectorOfTheForest) {}
            else if (boss == "GrasslandsKing" && gameData.hasBeatGrasslandsKing) {}
            else if (boss == "TheLastDefender" && gameData.hasBeatLastDefender) {}
            else {
                Debug.Log("Here: " + boss);
                spawn.SetActive(false);
                border.SetActive(false);
                gameData.bossTrigger = true;
                fadeCanvas.fadeIn = true;
                fadeCanvas.fadeOut = false;
                // Must follow the fadeIn assignment so the fade can reverse after five seconds.
                Invoke("toggleFade", 5f);
                hasTriggered = true;
            }
            
        }
    }

    void toggleFade() {
        fadeCanvas.fadeIn = false;
        fadeCanvas.fadeOut = true;
    }
}
