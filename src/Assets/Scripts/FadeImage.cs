/*
 * Fades this object's sprite in while gameData.ShowControls is true and out while it is false,
 * changing alpha by Time.deltaTime each frame, so a full fade takes about one second.
 */
using UnityEngine;

public class FadeImage : MonoBehaviour
{
    private SpriteRenderer sprite;

    private bool faded = false;


    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }


    private void Update()
    {
        // Only alpha changes; the current RGB is written back unchanged.
        float a = sprite.color.a;


        if (gameData.ShowControls)
        {
            if (sprite.color.a < 1)
            {
                a += Time.deltaTime;
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
            }
        }
        else if (sprite.color.a >= 0)
        {
            a -= Time.deltaTime;
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
        }
    }
}
