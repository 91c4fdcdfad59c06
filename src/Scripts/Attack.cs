/*
 * Moves the player's attack hitbox each frame to match the attack type and direction, and runs a
 * short cooldown flag that other scripts check before they react to a hit.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    public PlayerMovement playerMovement; 

    public int hasAttacked;

    CapsuleCollider2D capsuleColl;

    // Start is called before the first frame update
    void Start()
    {
        capsuleColl = GetComponent<CapsuleCollider2D>();
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        UpdatePlayerHitbox();
    }

    private void OnTriggerStay2D(Collider2D collision) {
        if (collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Projectile") || collision.gameObject.CompareTag("BreakableWall")) {
            if (playerMovement.attacking && hasAttacked == 0 && playerMovement.pressedAttack) {
                // The one-frame delay lets other triggers touching the hitbox in this frame still
                // see hasAttacked as 0. AllowAttack then reopens the cooldown half a second later.
                Invoke("DisallowAttack", Time.deltaTime);
                Invoke("AllowAttack", 0.5f);
            }
        }

    }

    private void UpdatePlayerHitbox() {
        if (playerMovement.attackType == "Norm") {
            if (playerMovement.dirX > 0f) {
                capsuleColl.offset = new Vector2(1.7f, 0);
            }
            else if (playerMovement.dirX == 0f) {
                // With no horizontal input, the last facing sets the side. For example,
                // directionFacing -1 gives an offset of (-1.7, 0).
                capsuleColl.offset = new Vector2(1.7f * playerMovement.directionFacing, 0);
            }
            else {
                capsuleColl.offset = new Vector2(-1.7f, 0);
            }
        }

        else if (playerMovement.attackType == "Down") {
            capsuleColl.offset = new Vector2(0f, -2f);
        }
    }


    private void AllowAttack() {
        hasAttacked = 0;
    }

    private void DisallowAttack() {
        hasAttacked = 1;
    }
}
