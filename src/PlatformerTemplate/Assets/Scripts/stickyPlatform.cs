/*
 * Carries the object named Player along with this platform by parenting it while it is inside the
 * trigger and unparenting it on exit.
 */
using UnityEngine;

public class stickyPlatform : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            // As a child, the player's transform follows the platform's movement.
            collision.gameObject.transform.SetParent(transform);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            // A null parent returns the player to the scene root.
            collision.gameObject.transform.SetParent(null);
        }
    }
}
