/*
 * Removes this lock when any collider enters it once gameData.hasKey is set.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (gameData.hasKey)
        {
            Destroy(this.gameObject);
        }
    }
}
