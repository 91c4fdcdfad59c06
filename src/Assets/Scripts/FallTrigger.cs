/*
 * Moves the player back to a fixed point when they fall into a trigger. The player is found once
 * at Start. On entry, this trigger's own GameObject name, FallTrigger1 to FallTrigger8, picks
 * which hard-coded position the player's transform is set to. Colliders not named "Player", or
 * triggers with any other name, do nothing.
 */
using UnityEngine;

public class FallTrigger : MonoBehaviour
{
    public PlayerMovement playerMovement;

    private void Start()
    {
        // Replaces any reference assigned in the Inspector with the first PlayerMovement found in
        // the loaded scenes.
        playerMovement = FindObjectOfType<PlayerMovement>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "Player" && this.name == "FallTrigger1")
        {
            // Only the transform position is set; this code leaves other movement state untouched.
            playerMovement.transform.position = new Vector3(-3.91f, 20f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger2")
        {
            playerMovement.transform.position = new Vector3(19.5f, 20f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger3")
        {
            playerMovement.transform.position = new Vector3(13.38f, 2.5f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger4")
        {
            playerMovement.transform.position = new Vector3(1.7f, 36.15f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger5")
        {
            playerMovement.transform.position = new Vector3(74f, 41.06f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger6")
        {
            playerMovement.transform.position = new Vector3(-10f, 0f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger7")
        {
            playerMovement.transform.position = new Vector3(15.84f, 0f, 0.0f);
        } else if (collision.name == "Player" && this.name == "FallTrigger8")
        {
            playerMovement.transform.position = new Vector3(75.11f, 1.16f, 0.0f);
        }
    }
}
