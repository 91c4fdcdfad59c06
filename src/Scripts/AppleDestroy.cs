/*
 * Removes the apple ten seconds after it starts, or sooner when the player's attack hitbox
 * overlaps it during an attack that the shared Attack cooldown still allows.
 */
using UnityEngine;

public class AppleDestroy : MonoBehaviour
{

    public PlayerMovement playerMovement;

    public Attack attack;

    // Start is called before the first frame update
    void Start()
    {
        playerMovement = FindObjectOfType<PlayerMovement>();
        attack = FindObjectOfType<Attack>();
        // The string names the parameterless Destroy method below, not Object.Destroy.
        Invoke("Destroy", 10f);
    }

private void OnTriggerStay2D(Collider2D collision) {
    if (collision.gameObject.name == "AttackHitbox" && playerMovement.attacking && attack.hasAttacked == 0 && playerMovement.pressedAttack) {
        Destroy(gameObject);
    }
}

    void Destroy() {
        Destroy(gameObject);
    }
}
