/*
 * Fades a prompt sprite in or out each frame and, for the object named "Inspect", lets the player
 * claim an area's ability. The sprite fades in while gameData.isListen is set, or while an
 * "Inspect" object has a collider inside its trigger, and fades out otherwise. Pressing Up during
 * that overlap destroys the object and its linked text, then sets doubleJump, dash or hasKey in
 * gameData depending on area.
 */
using UnityEngine;

public class FadeOutObject : MonoBehaviour
{
    private SpriteRenderer sprite;

    private bool faded = false;

    private bool isColliding = false;

    [SerializeField] private GameObject text;

    [SerializeField] private string area;

    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }


    private void Update()
    {
        float a = sprite.color.a;


        if (gameData.isListen || ((name == "Inspect") && isColliding)) {
            if(sprite.color.a < 1) {
                a += Time.deltaTime;
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
            }
        }
        else if (!gameData.isListen || ((name == "Inspect") && !isColliding))
        {
            if (sprite.color.a >= 0)
            {
                a -= Time.deltaTime;
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
            }
        }

        if (name == "Inspect" && isColliding && Input.GetKeyDown(KeyCode.UpArrow))
        {
            Destroy(this.gameObject);
            Destroy(text);
            // Area strings must match exactly; any other value still destroys both objects but
            // grants nothing.
            if(area == "Forest")
            {
                gameData.doubleJump = true;
            }
            else if(area == "Grasslands")
            {
                gameData.dash = true;
            }
            else if(area == "Clouds")
            {
                gameData.hasKey = true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider sets the flag, not just the player.
        isColliding = true;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any exit clears the flag, even if another collider is still inside.
        isColliding = false;
    }
}
