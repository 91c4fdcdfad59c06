using UnityEngine;
using System;

/// <summary>
/// Houses data and functions for creating controlling and housing data on forest protector boss
/// </summary>
public class ProtectorOfTheForest : MonoBehaviour
{

    private Rigidbody2D rb;
    private BoxCollider2D coll;
    private SpriteRenderer sprite;
    private Animator anim;
    [SerializeField] private LayerMask jumpableGround;

    private int health = 25; // How many hits before dead
    private int phase = 1; // What phases of attack the boss can do
    private float speed = 2f;
    private bool ProtectorAttacking; // Indicates that protector is in jump attack
    private bool recentlyFlipSprite; // Indidcates to not change boss sprite direction constantly
    private bool readyToAttack; // The boss has waited a few seconds and it can attack again
    private int direction = 1; // Where boss is facing; 1 Right, -1 Left
    public PlayerMovement playerMovement; // Reference to player movement to get locations for boss attack
    public Attack attack; // Reference to player attack to get ability to know when attack cooldown triggers
    private bool falling; // Indicates that the Boss is in falling attack
    private bool Down; // Indicates that the boss is in it's animation down cooldown period
    private int dir; // Player's location about the boss

    public GameObject projectile; // Apple to rain on player in third phase
    public GameObject thrower; // Enemy to spawn in fourth phase and throw up dangerous chompers
    public GameObject jumper; // Enemy to spawn in fourth phase and jump towards player
    private MovementState state;
    private bool PAUSED; // Indicates that the boss cannot move and currently attack
    private bool EnemiesSpawned; // There are enemies that boss spawned in the area
    private bool JustAttacked; // Indicates that the boss just got attacked by a player. Prevents health from taking 2 hits at the same time
    private System.Random random = new System.Random(); // One generator, so that draws in the same moment differ

    private GameObject thrower2; // Instance of enemy for boss to spawn
    private GameObject jumper2; // Instance of enemy for boss to spawn
    [SerializeField] private GameObject spawn; // Used to lock player into this room where they control the boss
    [SerializeField] private GameObject border; // Used to lock player into this room where they control the boss

    /// <summary>
    /// Initializer for Boss Attributes
    /// </summary>
    private void Start() {
        // Destroy takes effect at the end of the frame, so the rest of Start still runs.
        if (gameData.hasBeatProtectorOfTheForest == true) {
            Destroy(this.gameObject);
        }
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<BoxCollider2D>();
        playerMovement = FindObjectOfType<PlayerMovement>();
        attack = FindObjectOfType<Attack>();
        sprite = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        // The first attack can come 4 s after start.
        Invoke("ToggleAttack", 4f);
    }
    
    /// <summary>
    /// Executed after unity's update method. Controls the main functionality of boss
    /// </summary>
    private void Update()
    {
        // Checks to see if enemies are destroyed
        if (jumper2 == null && thrower2 == null)
        {
            EnemiesSpawned = false;
        }
        // --- Boss always faces the player
        int prevDir = direction;
        if (!recentlyFlipSprite && !ProtectorAttacking && gameData.bossTrigger)
        {
            // The 3.5 offset shifts the switch point. Here direction -1 means the player is to the
            // right of that point.
            if (playerMovement.rb.position.x > rb.position.x - 3.5f)
            {
                direction = -1;
            }
            else
            {
                direction = 1;
            }
        }
        
        // Changing the direction that the boss is facing every time the player switches sides
        if (prevDir != direction && !recentlyFlipSprite)
        {
            sprite.flipX = !sprite.flipX;
            recentlyFlipSprite = true;
            Invoke("toggleSpriteFlip", 4f);
        }

        // Sudden stop after falling and jumping
        if (IsGrounded())
        {
            ProtectorAttacking = false;
        } else if (!PAUSED && gameData.bossTrigger)
        {
            // Player is on the right side
            if (dir == -1)
            {
                rb.velocity = new Vector3(10f, rb.velocity.y, 0);
            } else // Player is on the left side
            {
                rb.velocity = new Vector3(-10f, rb.velocity.y, 0);
            }
        }

        // Ready to attack; randomly choose attack mode
        if (!ProtectorAttacking && readyToAttack && !PAUSED && gameData.bossTrigger) {
            // Each call clears readyToAttack and schedules ToggleAttack, so every re-roll below
            // schedules another one.
            int attackMode = chooseRandomAttack();
            // Keeps enemy "Jumper", "Thrower" from spamming and affecting movements of boss
            if (EnemiesSpawned)
            {
                // Mode 3 only occurs in phase 2 or later, so this loop exits once a non-3 value is
                // drawn.
                while (attackMode == 3)
                {
                    attackMode = chooseRandomAttack();
                }
            }
            if (attackMode == 1) {
                dir = JumpAttack();
            }
            else if (attackMode == 2) {
                FallAttack();
            } else if (attackMode == 3)
            {
                SpawnEnemies();
            } else if (attackMode == 4)
            {
                AppleThrow();
            }
        }

        // Move Left or Right depending on player placement (Run Animation only)
        if (!PAUSED && gameData.bossTrigger && !ProtectorAttacking)
        {
            // Speed is applied as -direction: direction -1 moves the boss right at 2.
            rb.velocity = new Vector3(speed * -direction, rb.velocity.y, 0);
        }
        
        // Priority: falling, then paused, then idle (moving vertically or stopped), else run.
        if (falling) {
            state = MovementState.Fall;
        } else if (PAUSED) {
            state = MovementState.Down;
        } else if (rb.velocity.y != 0 || rb.velocity.x == 0) {
            state = MovementState.Idle;
        } else {
            state = MovementState.Run;
        }
        // Enum positions: Idle 0, Fall 1, Down 2, Run 3. The animator depends on this order.
        anim.SetInteger("state", (int)state);
    }


    /// <summary>
    /// Randomly chooses attack numbers depending on what phases the boss is in
    /// </summary>
    /// <returns>Number of the chosen attack</returns>
    private int chooseRandomAttack() {
        readyToAttack = false; // Boss will wait 4 seconds to attack again
        Invoke("ToggleAttack", 4f);
        // Jump and Fall Attack phase
        if (phase == 1) {
            // The upper bound of Next is exclusive.
            return random.Next(1, 3); // 1-2
        }
        // Jump, Fall, Enemies Attack
        if (phase == 2)
        {
            return random.Next(1, 4); // 1-3
        }
        // All Phases
        return random.Next(1, 5); // 1-4
    }

    /// <summary>
    /// For boss cooldowns
    /// </summary>
    private void ToggleAttack()
    {
        readyToAttack = true;
    }

    /// <summary>
    /// For Player cooldowns
    /// </summary>
    private void toggleJustAttacked()
    {
        JustAttacked = false;
    }

    /// <summary>
    /// Logic on what to do if the boss gets attacked
    /// </summary>
    /// <param name="collision">Player Sword</param>
    private void OnTriggerStay2D(Collider2D collision) {
        // Player is attacking and the cooldown has finished
        if (collision.gameObject.name == "AttackHitbox" && (!JustAttacked) && playerMovement.attacking &&
            attack.hasAttacked == 0 && playerMovement.pressedAttack) {
            // Player is still in attack (prevents infinite attack)
            JustAttacked = true;
            Invoke("toggleJustAttacked", .5f);
            // Starting at 25: phase 2 after 7 hits (18), phase 3 after 15 hits (10), defeat after
            // 25. Exact equality makes each step fire once.
            health -= 1;
            // Player has defeated the boss
            if (health == 0) {
                // Destruction is deferred, so the cleanup below still runs.
                Destroy(this.gameObject);
                if (thrower2 != null)
                {
                    Destroy(thrower2);
                }
                if (jumper2 != null)
                {
                    Destroy(jumper2);
                }
                returnBorders();
                gameData.hasBeatProtectorOfTheForest = true;
            }
            // Change of phases (Pause since attack was interrupted)
            else if (health == 18)
            {
                phase = 2;
                // For 3 s: no new attacks, no steering and no running, and the Down animation
                // plays.
                PAUSED = true;
                Invoke("togglePAUSED", 3f);
            } else if (health == 10)
            {
                phase = 3;
                PAUSED = true;
                Invoke("togglePAUSED", 3f);
            }
        }
    }

    /// <summary>
    /// For boss cooldowns
    /// </summary>
    private void toggleSpriteFlip()
    {
        recentlyFlipSprite = false; 
    }

    /// <summary>
    /// For boss cooldowns
    /// </summary>
    private void togglePAUSED()
    {
        PAUSED = false;
    }

    /// <summary>
    /// Controls the jump and attack phase for boss
    /// </summary>
    private int JumpAttack() {
        ProtectorAttacking = true;
        float playerLocation = playerMovement.rb.position.x;
        float bossLocation = rb.position.x;
        // Player is on the right
        if (playerLocation < bossLocation) {
            rb.velocity = new Vector3(10f, 10f, 0);
            // The returned side is stored in dir and used for airborne steering.
            return 1;
        } else { // Player is on the left
            rb.velocity = new Vector3(-10f, 10f, 0);
            return -1;
        }
    }

    /// <summary>
    /// Throws three apples towards the player
    /// </summary>
    private void AppleThrow()
    {
        int playerDirection = 1;
        if (playerMovement.rb.position.x > rb.position.x) {
            // Same sign rule as direction: -1 when the player is to the right.
            playerDirection = -1;
        }
        if (playerDirection != direction)
        {
            sprite.flipX = !sprite.flipX;
            direction = playerDirection;
        }
        for (int i = 0; i < 3; i++)
        {
            // Instantiate, Set the location of apple, Properly Neutralize Size of Apple, Set direction of apple
            GameObject newObj = Instantiate(projectile, new Vector3(transform.position.x + (-3 * playerDirection), transform.position.y, 0), Quaternion.identity);
            newObj.transform.parent = gameObject.transform;
            newObj.GetComponent<Rigidbody2D>().velocity = new Vector3(-playerDirection*5, i*3, 0);
        }
    }

    /// <summary>
    /// Controls the falling attack phase for boss
    /// </summary>
    private void FallAttack() {
        falling = true;
        // falling lasts 1 s and here only selects the Fall animation.
        Invoke("toggleFalling", 1f);
    }

    /// <summary>
    /// Spawns an enemy from random selection
    /// </summary>
    private void SpawnEnemies()
    {
        EnemiesSpawned = true;
        // Next(2) gives 0 or 1. Each spawn overwrites the stored instance reference.
        int enemyNumber = random.Next(2);

        if (enemyNumber == 0)
        {
            thrower2 = Instantiate(thrower, new Vector3(transform.position.x + (5 * direction), transform.position.y, 0), Quaternion.identity);
            thrower2.transform.parent = gameObject.transform;
        }
        else
        {
            jumper2 = Instantiate(jumper, new Vector3(transform.position.x + (5 * direction), transform.position.y, 0), Quaternion.identity);
            jumper2.transform.parent = gameObject.transform;
        }
    }

    /// <summary>
    /// Checks if boss is done falling
    /// </summary>
    private void toggleFalling() {
        falling = false;
    }

    /// <summary>
    /// Determines if the protector is grounded or on a platform
    /// </summary>
    /// <returns>True if protector is grounded or on a platform and false otherwise</returns>
    private bool IsGrounded()
    {
        // Full-size box, unlike the player's half-width cast.
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .1f, jumpableGround);
    }

    /// <summary>
    /// Animations that the boss might go through
    /// </summary>
    private enum MovementState { Idle, Fall, Down, Run }

    /// <summary>
    /// Returns the new borders once boss is defeated
    /// </summary>
    private void returnBorders()
    {
        // Reactivated once the boss is beaten.
        spawn.SetActive(true);
        border.SetActive(true);
        gameData.bossTrigger = false;
    }
}
