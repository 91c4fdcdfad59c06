using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Controls the player's movement, character sprites, and UI.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public Rigidbody2D rb;
    private BoxCollider2D coll;
    private SpriteRenderer sprite;
    private Animator anim;
    private CapsuleCollider2D capsuleColl;
    
    [SerializeField] private LayerMask jumpableGround;
    [SerializeField] private float speed = 7f;
    [SerializeField] private float jumpForce = 14f;

    // Attack
    public Attack attack; // Reference to hideable attack image to know when player attacked
    public float dirX = 0; // Direction player is facing
    public bool attacking; // Player is still in attack cooldown
    public bool attackingAnim; // Player is in attack animation
    public bool pressedAttack;
    public int justGotHit; // Player has just been hit. Used to prevent inifnite knockback
    private int hitCooldown; // Used to prevent player from getting hit multiple times constantly and infinitely dying
    private string lastHit = ""; // Prevents player from getting hit infinitely

    // Double jump and Dash
    public bool hasDoubleJumped = false;
    public bool hasDashed = false;
    [SerializeField] private AudioSource jumpSoundEffect;
    [SerializeField] private AudioSource deathSoundEffect;

    [SerializeField] private Text livesText; // Is displayed on the UI

    public string attackType = "Ok";
    public int directionFacing = 1; // Player is facing Right

    public bool isGrounded = true;
    private bool currentlyCollidingWithThorns; // For Thorn Art
    private bool currentlyCollidingWithMovingPlatform; // For Moving Platform art

    private bool CanAddLife = true; // Mainly to prevent lives toggling back and forth when player keeps moving and pausing
    private bool LifeTimer = true; // Player has to wait 4 seconds before being able to gain lives. This value resets after standing still for 4 seconds.
    private bool HasMovedSinceIdle; // Refreshes the 4 second timer.

    //Start is called before the first frame update
    private void Start()
    {
        Cursor.visible = false;
        // Initialize the attributes
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        capsuleColl = GetComponent<CapsuleCollider2D>();

        // Display player's lives
        livesText.text = "Lives: " + gameData.lives.ToString();

        // Extract the last room the game was on to set up respawn spot
        gameData.prevRoom = gameData.lastRoom;
        // Index 0 is the first loaded scene. The room name saved here becomes prevRoom on the next
        // Start, which sets up the respawn spot.
        gameData.lastRoom = SceneManager.GetSceneAt(0).name;

        // The music scene is loaded first, so the room is the next scene
        if (gameData.lastRoom == "Music")
        {
            // When "Music" is at index 0, the room is taken from index 1.
            gameData.lastRoom = SceneManager.GetSceneAt(1).name;
        }

        // Attack
        attack = FindObjectOfType<Attack>();
    }

    // Cooldown for player attacks (Needed for both versions since animation might not match)

    /// <summary>
    /// Cooldown for player attacks (1 second)
    /// </summary>
    private void AllowAttack()
    {
        attacking = false;
    }

    /// <summary>
    /// Cooldown for player attacks (Animation only)
    /// </summary>
    private void AllowAttackAnim()
    {
        attackingAnim = false;
    }

    /// <summary>
    /// Toggles if player pressed attack
    /// </summary>
    private void TogglePressedAttack()
    {
        pressedAttack = false;
    }

    /// <summary>
    /// Updates the player's velocity for dashing, running and jumping
    /// </summary>
    private void UpdateVelocity() {
        // Player is able to dash, is not currently dashing, and direction is pressed
        if (Input.GetButtonDown("Dash") && !hasDashed && gameData.dash) {
            Debug.Log("True");
            hasDashed = true;
            jumpSoundEffect.Play();
            // check direction turned
            rb.velocity = new Vector2(directionFacing * 15, rb.velocity.y); // Increase player's velocity
            // hasDashed blocks another dash until this runs. It also stops the airborne branch
            // from overwriting the dash speed.
            Invoke("ToggleDash", 1.5f); // 1.5 seconds is not required. Change as you desire
        }

        // Run in the pressed direction unless player is faster (dash) or was just hit
        if (((directionFacing == -1 && Input.GetKey(KeyCode.LeftArrow)) || (directionFacing == 1 && Input.GetKey(KeyCode.RightArrow))) &&
            (((rb.velocity.x <= speed * dirX && dirX > 0f) || (rb.velocity.x >= speed * dirX && dirX < 0f)) && justGotHit == 0) || (dirX == 0f && justGotHit == 0)) {
            rb.velocity = new Vector2(speed * dirX, rb.velocity.y);
        } else if (!IsGrounded() && !hasDashed) {
            // Airborne and not dashing: the input sets horizontal speed directly, even during
            // knockback.
            rb.velocity = new Vector2(speed * dirX, rb.velocity.y);
        } else {
            // Keeps the current speed, so dash or knockback momentum carries on.
            rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y);
        }

        // Keeps player stuck to the moving platform
        if (currentlyCollidingWithMovingPlatform && !Input.GetButton("Jump")) {
            // A steady downward pull keeps the player pressed onto a moving platform unless Jump
            // is held.
            rb.velocity = new Vector2(rb.velocity.x, -10f);
        }

        // Jump
        if ((Input.GetButtonDown("Jump") && IsGrounded()) || (Input.GetButtonDown("Jump") && currentlyCollidingWithThorns)) {
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            jumpSoundEffect.Play();
            // Returning here stops the same press from also spending the double jump below.
            return;
        }

        // Double jump
        if (!IsGrounded() && Input.GetButtonDown("Jump") && !hasDoubleJumped && gameData.doubleJump) {
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            jumpSoundEffect.Play();
            hasDoubleJumped = true;
        }
    }

    /// <summary>
    /// Allows the player to dash again
    /// </summary>
    private void ToggleDash()
    {
        hasDashed = false;
    }

    /// <summary>
    /// Executed after Unity's Update method
    /// </summary>
    private void Update()
    {
        if (rb == null) {
            rb = GetComponent<Rigidbody2D>();
        }
        //Get Horizontal Value from Input
        dirX = Input.GetAxisRaw("Horizontal");
        //---Animation
        MovementState state = UpdateAnimationState();

        // The down-arrow variant is checked first, because the plain attack branch would also
        // match. On an attack frame UpdateVelocity is skipped.
        if (Input.GetButtonDown("Fire1") && (!attacking) && attack.hasAttacked == 0 && Input.GetKey(KeyCode.DownArrow)) {
            state = MovementState.downAttack;
            attacking = true;
            attackingAnim = true;
            pressedAttack = true;
            jumpSoundEffect.Play();
            // Three timers with different lengths: pressedAttack lasts 0.1 s (the boss only takes
            // a hit inside this window), the animation 0.5 s, and the cooldown 1 s.
            Invoke("AllowAttack", 1f); // Wait 1 seconds and run AllowAttack
            Invoke("AllowAttackAnim", .5f); // Wait .5 seconds and run AllowAttackAnim
            Invoke("TogglePressedAttack", 0.1f);
            // A small nudge of 0.1 opposite to the facing direction.
            rb.velocity = new Vector2(rb.velocity.x + (-0.1f * directionFacing), rb.velocity.y);
            attackType = "Down";
        } else if (Input.GetButtonDown("Fire1") && attack.hasAttacked == 0 && !attacking) {
            state = MovementState.attacking;
            attacking = true;
            attackingAnim = true;
            pressedAttack = true;
            jumpSoundEffect.Play();
            Invoke("AllowAttack", 1f);
            Invoke("AllowAttackAnim", .5f);
            Invoke("TogglePressedAttack", 0.1f);
            rb.velocity = new Vector2(rb.velocity.x + (-0.1f * directionFacing), rb.velocity.y);
            attackType = "Norm";
        } else {
            UpdateVelocity();
        }
        
        if (IsGrounded()) {
            hasDoubleJumped = false;
        }

        // Holds the attack pose over movement states until AllowAttackAnim clears attackingAnim.
        if (attackingAnim && attackType == "Norm") {
            state = MovementState.attacking;
        } else if (attackingAnim && attackType == "Down") {
            state = MovementState.downAttack;
        }

        // The animator reads the enum's position: idle 0, running 1, jumping 2, falling 3,
        // attacking 4, downAttack 5. Reordering the enum changes what the animator receives.
        anim.SetInteger("state", (int)state);
        // Idle for 4 seconds gives you more lives
        if (state == MovementState.idle)
        {
            // LifeTimer allows only one pending AddLife at a time. It is set true again only when
            // that call runs.
            if (LifeTimer)
            {
                Invoke("AddLife", 4f);
                CanAddLife = false;
                LifeTimer = false;
                // Any non-idle frame before AddLife runs sets this true, and the life is refused.
                HasMovedSinceIdle = false;
            }
        }
        // Player has moved
        else
        {
            // Refreshes the timer
            if (LifeTimer)
            {
                // While no timer is pending, a moving player is marked as able to start a new idle
                // count.
                CanAddLife = true;
            }
            HasMovedSinceIdle = true;
        }
        // Prevent animation toggling prematurely
        if (IsGrounded())
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }

    /// <summary>
    /// Adds a life to the UI only if player is standing still for 4 seconds and the maximum number of lives is no bigger than 5
    /// If more than 5 lives then next time player stands still, it won't add life
    /// </summary>
    private void AddLife()
    {
        // Example: the player goes idle, then moves 2 s later. HasMovedSinceIdle is then true at 4
        // s, so no life is added. Lives stop rising once they equal 5.
        if (!CanAddLife && !HasMovedSinceIdle && !LifeTimer && gameData.lives != 5) {
            gameData.lives += 1;
            livesText.text = "Lives: " + gameData.lives.ToString();
        }
        // Re-armed whatever the outcome, so the next idle frame schedules a fresh 4 s wait.
        LifeTimer = true;
    }


    /// <summary>
    /// Collision for the player
    /// </summary>
    /// <param name="collision">Object thats colliding with player</param>
    private void OnCollisionEnter2D(Collision2D collision) {
        // Code for enemy collision
        if (collision.gameObject.CompareTag("Obstacle") || collision.gameObject.CompareTag("Enemy") ||
                collision.gameObject.CompareTag("Projectile")) {
            // Code asserts not infinitely colliding with an enemy
            if ((lastHit == collision.gameObject.name && hitCooldown == 0) || lastHit != collision.gameObject.name) {
                // Display Lives and colliding object
                Debug.Log("Lives: " + gameData.lives.ToString() + " . " + collision.gameObject.name);
                hitCooldown = 1;
                lastHit = collision.gameObject.name;
                gameData.lives--;
                livesText.text = "Lives: " + gameData.lives.ToString();
                // Knockback of 5 opposite to the facing direction.
                rb.velocity = new Vector2(-directionFacing * 5, rb.velocity.y);
                // For 0.25 s this blocks the grounded run branch so the knockback is not
                // overwritten.
                justGotHit = 1;
                Invoke("UpdateJustGotHit", .25f);
                Invoke("HitCooldown", 2f);
                // Die only schedules the respawn, so lives are refilled to 5 right away for the
                // next attempt.
                if (gameData.lives == 0) {
                    Die();
                    gameData.lives = 5;
                }
            }  
        }
    }

    /// <summary>
    /// Collision for vertical obstacles and projectiles
    /// </summary>
    /// <param name="collision">Object thats colliding with player</param>
    private void OnTriggerEnter2D(Collider2D collision) {
        // Code for "vertical enemy collison - has to be a trigger because colliders dont work with vertical collsions"
        if (collision.gameObject.CompareTag("Obstacle") || collision.gameObject.CompareTag("Enemy") ||
                collision.gameObject.CompareTag("Projectile")) {
            // Code asserts not infinitely colliding with an enemy
            if ((lastHit == collision.gameObject.name && hitCooldown == 0) || lastHit != collision.gameObject.name) {
                // Display Lives and colliding object
                Debug.Log("Lives: " + gameData.lives.ToString() + " . " + collision.gameObject.name);
                hitCooldown = 1;
                lastHit = collision.gameObject.name;
                gameData.lives--;
                livesText.text = "Lives: " + gameData.lives.ToString();
                rb.velocity = new Vector2(-directionFacing * 5, rb.velocity.y);
                justGotHit = 1;
                Invoke("UpdateJustGotHit", .25f);
                Invoke("HitCooldown", 2f);
                if (gameData.lives == 0) {
                    Die();
                    gameData.lives = 5;
                }
            }
        }
    }

    /// <summary>
    /// Updates the player's moving platform colliders for thorn after enemy colliding and moving platform (For moving platform only)
    /// </summary>
    /// <param name="collision">Object colliding with Player</param>
    private void OnCollisionStay2D(Collision2D collision)
    {
        // Names are matched by substring. Thorn is tested first, so a name containing both words
        // counts as thorns only.
        if (collision.gameObject.name.Contains("Thorn"))
        {
            currentlyCollidingWithThorns = true;
        } else if (collision.gameObject.name.Contains("Moving"))
        {
            currentlyCollidingWithMovingPlatform = true;
        }
        
    }

    /// <summary>
    /// Updatse the player's moving platform coliders for thorn after enemy leaving and moving platform (For moving platform only)
    /// </summary>
    /// <param name="collision">Object colliding with player</param>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name.Contains("Thorn"))
        {
            currentlyCollidingWithThorns = false;
        } else if (collision.gameObject.name.Contains("Moving"))
        {
            currentlyCollidingWithMovingPlatform = false;
        }
    }

    /// <summary>
    /// Plays death sound, resets the game to the starting values, and toggles the player animator to
    /// death animation. Then toggles the respawn function
    /// </summary>
    private void Die()
    {
        deathSoundEffect.Play();
        // Reset Game values
        gameData.isListen = false;
        gameData.bossTrigger = false;
        // Static stops physics movement until the room is reloaded.
        rb.bodyType = RigidbodyType2D.Static;
        anim.SetTrigger("death");
        // The 2 s delay lets the death animation play.
        Invoke("Respawn", 2f);
    }

    /// <summary>
    /// Houses logic for respawning the player once died
    /// </summary>
    private void Respawn()
    {
        // Code used for unloading the current room that player is in
        int numOfScenes = SceneManager.sceneCount - 1;
        if (SceneManager.GetSceneAt(numOfScenes - 1).name != "Music") {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(numOfScenes - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        } else {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(numOfScenes), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        Resources.UnloadUnusedAssets();

        RestartLevel();
    }

    /// <summary>
    /// Functionality for allowing the player to be hit again
    /// </summary>
    private void UpdateJustGotHit()
    {
        justGotHit = 0;
    }

    /// <summary>
    /// Functionality to prevent player from being attacked more than once per 2 seconds
    /// </summary>
    private void HitCooldown()
    {
        hitCooldown = 0;
    }

    /// <summary>
    /// Helper method that respawns player after death depending on location from
    /// </summary>
    private void RestartLevel()
    {
        // Build indices loaded additively, so the scenes already loaded stay. Any other area value
        // loads nothing.
        if (gameData.lastSignificantGameArea == "Forest" || gameData.lastSignificantGameArea == "StartScreen") {
            SceneManager.LoadScene(1, LoadSceneMode.Additive);
        } else if (gameData.lastSignificantGameArea == "Grasslands") {
            SceneManager.LoadScene(21, LoadSceneMode.Additive);
        } else if (gameData.lastSignificantGameArea == "Clouds")
        {
            SceneManager.LoadScene(27, LoadSceneMode.Additive);
        }
        else if (gameData.lastSignificantGameArea == "Caves")
        {
            SceneManager.LoadScene(33, LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// Updates the player's animations with scene
    /// </summary>
    /// <returns>Returns the last animation that should be played</returns>
    private MovementState UpdateAnimationState()
    {
        MovementState state;
        if (dirX > 0f)
        {
            state = MovementState.running;
            sprite.flipX = false;
            directionFacing = 1;
        }
        else if (dirX < 0f)
        {
            state = MovementState.running;
            sprite.flipX = true;

            directionFacing = -1;
        }
        else
        {
            state = MovementState.idle;
        }

        // The moving-platform pull gives a negative y velocity, so falling is suppressed there.
        // ±0.1 filters out small jitter.
        if (rb.velocity.y < -.1f && !currentlyCollidingWithMovingPlatform)
        {
            state = MovementState.falling;
        }
        else if (rb.velocity.y > .1f)
        {
            state = MovementState.jumping;
        }

        return state;
    }

    /// <summary>
    /// Determines if the player is grounded or on a platform
    /// </summary>
    /// <returns>True if player is grounded or on a platform and false otherwise</returns>
    private bool IsGrounded()
    {
        // Half-width box cast 0.1 downward, so contacts at the side edges do not count as ground.
        return Physics2D.BoxCast(coll.bounds.center, new Vector3(coll.bounds.size.x / 2, coll.bounds.size.y,
            coll.bounds.size.z), 0f, Vector2.down, .1f, jumpableGround);
    }

    /// <summary>
    /// Animations that player might go through
    /// </summary>
    private enum MovementState { idle, running, jumping, falling, attacking, downAttack }
}
