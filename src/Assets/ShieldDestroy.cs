using UnityEngine;

/// <summary>
/// Destroys shield if colliding with an item
/// </summary>
public class ShieldDestroy : MonoBehaviour
{
    /// <summary>
    /// Destroys shield if colliding with an item
    /// </summary>
    /// <param name="collision">Item colliding with shield</param>
    private void OnCollisionEnter2D(Collision2D collision) {
        Debug.Log(collision.gameObject.name);
        if (!collision.gameObject.name.Contains("Shield")) {
            Destroy(gameObject);
        }
    }
}
