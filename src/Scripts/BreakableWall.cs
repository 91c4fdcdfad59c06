/*
 * Damages the wall when the player's attack hitbox hits it during an allowed attack. Each hit
 * nudges the wall 0.2 units away from the player and then moves it back after 0.1 seconds. The
 * wall is destroyed when its health reaches zero. Walls whose object name contains "Cave" only
 * take hits once the global key flag is set.
 */
using UnityEngine;

public class BreakableWall : MonoBehaviour
{
    [SerializeField]
    private int health;

    public PlayerMovement playerMovement;

    public Attack attack;

    private Transform transform;

    // Start is called before the first frame update
    void Start()
    {
        playerMovement = FindObjectOfType<PlayerMovement>();
        attack = FindObjectOfType<Attack>();
        transform = GetComponent<Transform>();
    }

    private void OnTriggerStay2D(Collider2D collision) {
        if (collision.gameObject.name == "AttackHitbox" && playerMovement.attacking && attack.hasAttacked == 0 && playerMovement.pressedAttack) {
            // The two branches run the same code. The only difference is that "Cave" walls also
            // need gameData.hasKey.
            if (gameObject.name.Contains("Cave") && gameData.hasKey) {
                // If the player is to the left, the wall shifts right. For example, a wall at x=5
                // moves to 5.2, and MoveBackL returns it to 5.0.
                if (playerMovement.transform.position.x < transform.position.x) {
                    transform.position = new Vector2(transform.position.x + 0.2f, transform.position.y);
                    Invoke("MoveBackL", 0.1f);

                }
                else {
                    transform.position = new Vector2(transform.position.x - 0.2f, transform.position.y);
                    Invoke("MoveBackR", 0.1f);
                }

                health--;
                // This is an exact check. With a starting health of 3, the wall is destroyed on
                // the third hit, and a starting health of 0 or less never reaches it.
                if (health == 0) {
                    Destroy(gameObject);
                }
            }
            else if (!gameObject.name.Contains("Cave")) {
                if (playerMovement.transform.position.x < transform.position.x) {
                    transform.position = new Vector2(transform.position.x + 0.2f, transform.position.y);
                    Invoke("MoveBackL", 0.1f);

                }
                else {
                    transform.position = new Vector2(transform.position.x - 0.2f, transform.position.y);
                    Invoke("MoveBackR", 0.1f);
                }

                health--;
                if (health == 0) {
                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Undoes the rightward nudge. It is paired with the +0.2 shift.
    /// </summary>
    private void MoveBackL() {
        transform.position = new Vector2(transform.position.x - 0.2f, transform.position.y);
    }

    /// <summary>
    /// Undoes the leftward nudge. It is paired with the -0.2 shift.
    /// </summary>
    private void MoveBackR() {
        transform.position = new Vector2(transform.position.x + 0.2f, transform.position.y);
    }
}
