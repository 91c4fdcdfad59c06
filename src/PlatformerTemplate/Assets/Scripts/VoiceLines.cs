/*
 * Runs a trigger-zone conversation. While a collider is inside this object's trigger, pressing Up
 * Arrow shows lines from one of several hard-coded scripts on a child TextMesh. The script is
 * picked by the Inspector-set Area string and, in the forest, by the shared gameData.doubleJump
 * flag. Entering and leaving the trigger toggle gameData.isListen, which gates starting a
 * conversation. Update then advances one line per key press using readingText and the line index,
 * hides the text by zeroing its alpha when the index hits a per-area end value, and sets isListen
 * again. Finishing the cave script sets gameData.bossTrigger, removes this speaker and deactivates
 * the spawn object.
 */
using UnityEngine;

public class VoiceLines : MonoBehaviour
{
    /// <summary>
    /// Forest script before double jump is unlocked; only indices 0 to 4 are ever shown, because
    /// the conversation closes when line reaches 5.
    /// </summary>
    string[] DefenderVoiceLines = new string[6] {"Oh. Hello there, Wanderer. You must be new around these parts.",
    "This forest was once a peaceful place you know, but now there is only danger.\nThat is why I swore an oath to protect the few remaining places of beauty this Kingdom can offer.",
    "The creatures of this forest used to drop gifts in the fountain. They said it would bring them good fortune.",
    "Go on. See for yourself"," "," "};
    /// <summary>
    /// Forest script once gameData.doubleJump is set; indices 0 to 3 are shown before line reaches
    /// 4 and the conversation closes.
    /// </summary>
    string[] DefenderVoiceLines2 = new string[5] {"Stealing what's in the fountain?\nShame on you.",
    "I suppose the creature who put it there is long gone.\nNobody around can use its power.",
    "You can now double jump."," "," "};
    /// <summary>
    /// True while a conversation is open; it keeps the start branch from running again on later
    /// presses.
    /// </summary>
    private bool readingText = false;
    /// <summary>
    /// Index of the next entry to show; reset to 0 whenever a conversation closes.
    /// </summary>
    private int line = 0;
    TextMesh textMesh;
    /// <summary>
    /// Must match one of the exact strings compared in Update; any other value leaves this speaker
    /// silent.
    /// </summary>
    [SerializeField] string Area;
    string[] DefenderVoiceLines3 = new string[4]
    {
        "The creatures in these lands worship this statue.\nThe words on the statue have been lost to time.",
        "They thought it would protect them.","",""
    };
    string[] DefenderVoiceLines4 = new string[4]
    {
        "The key behind me unlocks a place that no creature should go.",
        "Good luck Wanderer. May you succeed where so many others have failed.","",""
    };
    string[] DefenderVoiceLines5 = new string[18]
    {
        "I did not expect you to make it this far, Wanderer.",
        "I have not told you the full truth of why I am here.",
        "Many years ago, I was tasked with protecting a treasure.",
        "A treasure that lies at the heart of this cave.",
        "And many years, I did just that.",
        "One day, however, there was a great battle.",
        "Many creatures tried to steal the treasure.",
        "And I did not fight.",
        "I ran.",
        "Ran while my brothers died around me.",
        "I have so many regrets.",
        "But after the battle was over I made a vow.",
        "I would never run away again.",
        "A great treasure still lies here, and I will protect it.",
        "And you, Wanderer.\nYou are a threat to these lands.",
        "Draw your sword, Wanderer.",
        " ", " "
    };
    /// <summary>
    /// Deactivated when the cave conversation finishes.
    /// </summary>
    public GameObject spawn;

    // Start is called before the first frame update
    void Start()
    {
        // Text appears on a TextMesh on this object or its children, and its alpha works as the
        // show/hide switch.
        textMesh = GetComponentInChildren<TextMesh>();
        
    }

    /// <summary>
    /// Any collider entering sets the shared flag; there is no check of which object it is.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        gameData.isListen = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        gameData.isListen = false;
    }

    private void Update()
    {
        if (Area == "Forest")
        {
            if (!gameData.doubleJump)
            {
                // On the starting press, both this block and the next one run in the same frame.
                // GetKeyDown stays true for the whole frame, and readingText has just become true.
                // So the first press shows index 0 and leaves line at 1.
                if (gameData.isListen == true && readingText == false && Input.GetKeyDown(KeyCode.UpArrow))
                {
                    readingText = true;
                    // Cleared so the start condition stays false until the conversation ends and
                    // sets it back to true.
                    gameData.isListen = false;
                    textMesh.text = DefenderVoiceLines[0];
                    // Alpha 1 makes the text visible while keeping its existing RGB.
                    textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
                }
                if (readingText == true && Input.GetKeyDown(KeyCode.UpArrow) && line <= 5)
                {
                    textMesh.text = DefenderVoiceLines[line];
                    line = line + 1;
                    // Trace: presses 1 to 5 show indices 0 to 4. The fifth press leaves line at 5,
                    // so that entry is hidden in the same frame it is set and the state resets for
                    // the next talk.
                    if (line == 5)
                    {
                        textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);
                        gameData.isListen = true;
                        readingText = false;
                        line = 0;
                    }


                }
            }
            else
            {
                if (gameData.isListen == true && readingText == false && Input.GetKeyDown(KeyCode.UpArrow))
                {
                    readingText = true;
                    gameData.isListen = false;
                    // This text is overwritten in the same frame by DefenderVoiceLines2[0] in the
                    // block below, so the second script starts at its own first line.
                    textMesh.text = DefenderVoiceLines[0];
                    textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
                }
                if (readingText == true && Input.GetKeyDown(KeyCode.UpArrow) && line <= 4)
                {
                    textMesh.text = DefenderVoiceLines2[line];
                    line = line + 1;
                    if (line == 4)
                    {
                        textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);
                        gameData.isListen = true;
                        readingText = false;
                        line = 0;
                    }


                }
            }
        }
        else if (Area == "Grasslands")
        {
            if (gameData.isListen == true && readingText == false && Input.GetKeyDown(KeyCode.UpArrow))
            {


                readingText = true;
                gameData.isListen = false;
                textMesh.text = DefenderVoiceLines3[0];
                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
            }
            if (readingText == true && Input.GetKeyDown(KeyCode.UpArrow) && line <= 5)
            {
                textMesh.text = DefenderVoiceLines3[line];
                line = line + 1;
                // Closes after indices 0 to 2, so line never reaches the bound of 5 checked above.
                if (line == 3)
                {
                    textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);
                    gameData.isListen = true;
                    readingText = false;
                    line = 0;
                }


            }
        }
        else if (Area == "Clouds")
        {
            if (gameData.isListen == true && readingText == false && Input.GetKeyDown(KeyCode.UpArrow))
            {


                readingText = true;
                gameData.isListen = false;
                textMesh.text = DefenderVoiceLines4[0];
                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
            }
            if (readingText == true && Input.GetKeyDown(KeyCode.UpArrow) && line <= 3)
            {
                textMesh.text = DefenderVoiceLines4[line];
                line = line + 1;
                // Same three-press length as the grasslands script: indices 0, 1 and 2 are shown.
                if (line == 3)
                {
                    textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);
                    gameData.isListen = true;
                    readingText = false;
                    line = 0;
                }


            }
        }
        else if (Area == "Caves")
        {
            if (gameData.isListen == true && readingText == false && Input.GetKeyDown(KeyCode.UpArrow))
            {
                readingText = true;
                gameData.isListen = false;
                textMesh.text = DefenderVoiceLines5[0];
                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
            }
            if (readingText == true && Input.GetKeyDown(KeyCode.UpArrow) && line <= 17)
            {
                textMesh.text = DefenderVoiceLines5[line];
                line = line + 1;
                // Closes after indices 0 to 16; the last entry shown is the blank at 16, and the
                // blank at 17 is never reached.
                if (line == 17)
                {
                    textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);
                    gameData.isListen = true;
                    readingText = false;
                    line = 0;
                    gameData.bossTrigger = true;
                    // Destroy takes effect at the end of the frame, so the SetActive call after it
                    // still runs.
                    Destroy(gameObject);
                    spawn.SetActive(false);

                }


            }

        }

    }

}
