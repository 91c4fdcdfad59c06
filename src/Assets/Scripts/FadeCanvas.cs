/*
 * Fades a CanvasGroup in or out a little each frame, starting from the fadeIn and fadeOut flags.
 * Start sets fadeIn based on the serialized name and the border last crossed, stored in
 * gameData.lastBorder. Update shows the "Dash" canvas once dash is unlocked. It then moves alpha
 * by Time.deltaTime, which gives about a one-second fade. Once a fade-in finishes, hideUI is
 * queued so the fade-out starts four seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeCanvas : MonoBehaviour
{
    //gets a reference to our CanvasGroup

    [SerializeField] private CanvasGroup canvas;
    [SerializeField] public bool fadeIn = false;
    [SerializeField] public bool fadeOut = false;
    [SerializeField] private string name;


    private bool hasShownDash = false;

    public void showUI()
    {
        fadeIn = true;
    }

    public void hideUI()
    {
        fadeOut = true;
    }

    private void Start()
    {
        if(name == "Cave" || (name == "AreaForest" && gameData.lastBorder == "Generic"))
        {
            showUI();
        }
        else if(name == "AreaClouds" && gameData.lastBorder == "Border0")
        {
            showUI();
        }
        else if (name == "AreaCaves" && gameData.lastBorder == "Border0")
        {
            showUI();
        }
        else if (name == "AreaGrass" && gameData.lastBorder == "Border0")
        {
            showUI();
        } 
        else if (name == "AreaForest" && gameData.lastBorder == "Spawn0" && SceneManager.GetSceneAt(1).buildIndex == 24)
        {
            showUI();
        } 
        else if(name == "AreaForest" && gameData.lastBorder == "Spawn0" &&  SceneManager.GetSceneAt(1).buildIndex == 10) {
            showUI();
        } else if (name == "Controls"){
            canvas.alpha = 0;
        }
        else if (name == "TheLastDefender") {
            // TheLastDefender gets no fade-in here; it only fades out, starting after three
            // seconds.
            Invoke("hideUI", 3f);
        }
    }


    private void Update()
    {
        // hasShownDash makes this run once per component instance, even though gameData.dash stays
        // true.
        if(name == "Dash" && gameData.dash && !hasShownDash)
        {
            showUI();
            hasShownDash = true;
            Invoke("hideUI", 3f);
        }

        //fadeIn
        if (fadeIn && canvas.alpha < 1)
        {
            // While ShowControls is set, only the Controls canvas advances. Other canvases keep
            // fadeIn true and wait, and no auto-hide is queued for Controls.
            if (gameData.ShowControls)
            {
                if (name == "Controls")
                {
                    canvas.alpha += Time.deltaTime;

                    if (canvas.alpha >= 1)
                    {
                        fadeIn = false;
                    }
                }
            } else
            {

            canvas.alpha += Time.deltaTime;

            if (canvas.alpha >= 1)
            {  
                fadeIn = false;
                Invoke("hideUI", 4f);
            }
            }
        }

        //Fadeout
        if (fadeOut && canvas.alpha >= 0)
        {
            canvas.alpha -= Time.deltaTime;

            // Once fadeOut is cleared, the block stops running and alpha is not lowered any
            // further.
            if (canvas.alpha == 0)
            {
                fadeOut = false;
            }
        }
    }

}
