/*
 * Shows the cursor and, unless returning via Back, additively loads scene 34 when the first loaded
 * scene isn't "Music"; a Back return only clears the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class MainMenu : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = true;
        if (!gameData.JustClickedBack)
        {
            if (SceneManager.GetSceneAt(0).name != "Music")
            {
                SceneManager.LoadScene(34, LoadSceneMode.Additive);
            }
        }
        else
        {
            gameData.JustClickedBack = false;
        }
        
    }
}
