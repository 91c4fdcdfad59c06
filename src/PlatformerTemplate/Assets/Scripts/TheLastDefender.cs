/*
 * Boss controller driven by the attackType string: Update runs the current attack each frame and,
 * once it is "null" and the fight is triggered, schedules chooseRandomAttack one second later. The
 * attack setup methods place the boss at a border limit and set attackType, and each attack ends
 * through SetAttackToNull, either when a thrust crosses the far limit or by a timed Invoke. Player
 * hits arrive through OnTriggerStay2D, cost one health with a half-second cooldown, and at set
 * health values raise the phase, which widens the random choice, and pause the boss for three
 * seconds. At zero health the boss restores the arena spawn, records the win in gameData and loads
 * the end scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


public class TheLastDefender : MonoBehaviour
{
    /// <summary>
    /// One point is lost per counted hit, so 40 hits end the fight, with phase 2 at 30 and phase 3
    /// at 20.
    /// </summary>
    private int health = 40;
    private int phase = 1;
    private string attackType = "null";
    private bool readyToAttack = true;
    /// <summary>
    /// True for three seconds after health reaches 30, 20 or 10; while set, Update cancels any
    /// pending timed end of an attack and resets attackType every frame, and no new attack is
    /// scheduled.
    /// </summary>
    private bool PAUSED = false;
    [SerializeField] private LayerMask jumpableGround;
    private float ground;
    private BoxCollider2D coll;
    private Transform pos;
    private SpriteRenderer sprite;
    private Animator anim;
    private Rigidbody2D rb;
    /// <summary>
    /// Side of the current attack: 0 starts at maxPos[0] and moves toward increasing x, 1 starts at
    /// maxPos[1] and moves the other way.
    /// </summary>
    private int variation = 0;
    private System.Random random = new System.Random();

    public PlayerMovement player;
    public Attack attack;

    //some constant border positions
    private float[] maxPos = new float[2];

    [SerializeField] private Transform[] borderPos;
    public GameObject projectile;
    private bool JustAttacked = false;
    [SerializeField] private GameObject spawn;

    // Start is called before the first frame update
    void Start()
    {
        // Destroy takes effect at the end of the frame, so returnBorders and the rest of Start
        // still run for a boss already beaten.
        if (gameData.hasBeatLastDefender == true)
        {
            Destroy(this.gameObject);
            returnBorders();
        }
        coll = GetComponent<BoxCollider2D>();
        pos = GetComponent<Transform>();
        sprite = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        player = FindObjectOfType<PlayerMovement>();
        attack = FindObjectOfType<Attack>();
        ground = pos.position.y;
        // Limits 2.5 units inside each border transform; attacks start at one limit and thrusts
        // stop on passing the other.
        maxPos[0] = borderPos[0].position.x + 2.5f;
        maxPos[1] = borderPos[1].position.x - 2.5f;


    }

    // Update is called once per frame
    void Update()
    {
        if (PAUSED)
        {
            CancelInvoke("SetAttackToNull");
            SetAttackToNull();
        }
        if (attackType == "thrust")
        {
            anim.SetInteger("state", 1);
            if (variation == 0)
            {
                // 11 units per second; the thrust ends only when it passes the far limit, not on a
                // timer.
                pos.position = new Vector2(pos.position.x + 11 * Time.deltaTime, pos.position.y);
                if (pos.position.x > maxPos[1])
                {
                    SetAttackToNull();
                }
            }
            else
            {
                pos.position = new Vector2(pos.position.x - 11 * Time.deltaTime, pos.position.y);
                if (pos.position.x < maxPos[0])
                {
                    SetAttackToNull();
                }
            }
        }
        else if (attackType == "thrustjump")
        {
            anim.SetInteger("state", 1);
            if (variation == 0)
            {
                // Same as the thrust, but y is pinned to 3 every frame, the height
                // ThrustAttackWithHeight starts it at.
                pos.position = new Vector2(pos.position.x + 11 * Time.deltaTime, 3);
                if (pos.position.x > maxPos[1])
                {
                    SetAttackToNull();
                }
            }
            else
            {
                pos.position = new Vector2(pos.position.x - 11 * Time.deltaTime, 3);
                if (pos.position.x < maxPos[0])
                {
                    SetAttackToNull();
                }
            }
        }
        else if (attackType == "shieldthrow")
        {
            anim.SetInteger("state", 2);


        }
        else if (attackType == "bounce")
        {
            if (rb.position.x - player.rb.position.x > 0)
            {
                sprite.flipX = true;
            }
            else
            {
                sprite.flipX = false;
            }
            if (IsGrounded())
            {
                // On each landing, jumps with vertical speed 18 and horizontal speed 5 toward the
                // player; the difference over its absolute value is its sign, so boss x 4 and
                // player x 1 give -5 * 3 / 3 = -5.
                rb.velocity = new Vector2(-5 * (rb.position.x - player.rb.position.x) / System.Math.Abs(rb.position.x - player.rb.position.x), 18);
            }
            if (rb.velocity.y < 0)
            {
                anim.SetInteger("state", 4);
            }
            else
            {
                anim.SetInteger("state", 3);
            }

        }
        else if (attackType == "null")
        {
            anim.SetInteger("state", 0);
            // Clearing readyToAttack stops this branch from scheduling again on later frames until
            // SetAttackToNull sets it back.
            if (readyToAttack && !PAUSED && gameData.bossTrigger)
            {
                readyToAttack = false;
                Invoke("chooseRandomAttack", 1f);

            }
        }


    }

    private bool IsGrounded()
    {
        // Casts the collider's box 0.1 units down against the jumpableGround layers; true when it
        // meets ground.
        return Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, .1f, jumpableGround);
    }

    /// <summary>
    /// Phase sets the range drawn: phase 1 draws 0 or 1 (thrust or bounce), phase 2 adds 2 (shield
    /// throw), phase 3 adds 3, which reaches the else branch for the raised thrust.
    /// </summary>
    private void chooseRandomAttack()
    {
        readyToAttack = false;
        int randomValue;
        if (phase == 1)
        {

            randomValue = random.Next(0, 2);
        }
        else if (phase == 2)
        {
            randomValue = random.Next(0, 3);
        }
        else
        {
            randomValue = random.Next(0, 4);
        }

        if (randomValue == 0)
        {
            ThrustAttack();
        }
        else if (randomValue == 2)
        {
            ShieldThrow();
        }
        else if (randomValue == 1)
        {
            Bounce();
        }
        else
        {
            ThrustAttackWithHeight();
        }
    }

    private void ThrustAttack()
    {
        attackType = "thrust";
        int rand = random.Next(0, 2);
        variation = rand;
        if (rand == 0)
        {
            transform.position = new Vector2(maxPos[0], -.05f);
            sprite.flipX = true;

        }
        else
        {
            transform.position = new Vector2(maxPos[1], -.05f);
            sprite.flipX = false;
        }
    }
    private void ThrustAttackWithHeight()
    {
        attackType = "thrustjump";
        int rand = random.Next(0, 2);
        variation = rand;
        if (rand == 0)
        {
            transform.position = new Vector2(maxPos[0], 3);
            sprite.flipX = true;

        }
        else
        {
            transform.position = new Vector2(maxPos[1], 3);
            sprite.flipX = false;
        }
    }

    private void ShieldThrow()
    {
        attackType = "shieldthrow";
        //attack logic
        int rand = random.Next(0, 2);
        variation = rand;
        if (rand == 0)
        {
            // Keeps the current height and fires three projectiles 2 units ahead with vertical
            // speeds 1, 7 and 13 (i * 6 + 1) and horizontal speed 10 away from the border; as
            // children of the boss they are destroyed with it.
            transform.position = new Vector2(maxPos[0], transform.position.y);
            sprite.flipX = true;
            //instantiate projectile
            for (int i = 0; i < 3; i++)
            {
                GameObject crystal = Instantiate(projectile, new Vector3(transform.position.x + 2f, transform.position.y, 0f), Quaternion.identity);
                crystal.transform.parent = gameObject.transform;
                Rigidbody2D rb = crystal.GetComponent<Rigidbody2D>();
                rb.velocity = new Vector3(10, i * 6 + 1, 0);
            }
        }
        else
        {
            transform.position = new Vector2(maxPos[1], transform.position.y);
            sprite.flipX = false;
            //instantiate projectile
            for (int i = 0; i < 3; i++)
            {
                GameObject crystal = Instantiate(projectile, new Vector3(transform.position.x - 2f, transform.position.y, 0f), Quaternion.identity);
                Rigidbody2D rb = crystal.GetComponent<Rigidbody2D>();
                crystal.transform.parent = gameObject.transform;
                rb.velocity = new Vector3(-10, i * 6 + 1, 0);
            }
        }
        // Ends after 2 seconds unless a pause starts first, in which case Update's CancelInvoke
        // removes this call; Bounce uses the same scheme with 5 seconds.
        Invoke("SetAttackToNull", 2f);
    }

    private void Bounce()
    {
        //attack logic

        attackType = "bounce";
        Invoke("SetAttackToNull", 5f);

    }

    private void SetAttackToNull()
    {
        attackType = "null";
        readyToAttack = true;
    }
    private void toggleJustAttacked()
    {
        JustAttacked = false;
    }
    private void OnTriggerStay2D(Collider2D collision)
    {

        // OnTriggerStay2D runs every physics step while overlapping, so JustAttacked limits damage
        // to one point per half second of contact; a hit also needs the player mid-attack,
        // attack.hasAttacked at 0 and the fight triggered.
        if (collision.gameObject.name == "AttackHitbox" && !JustAttacked)
        {
            if (player.attacking && attack.hasAttacked == 0 && player.pressedAttack && (gameData.bossTrigger))
            {
                JustAttacked = true;
                Invoke("toggleJustAttacked", .5f);
                Debug.Log(health + " . " + collision.gameObject.name + " . " + player.attacking + " . " + attack.hasAttacked + " . " + player.pressedAttack);

                health = health - 1;
                // Exact equality checks work because health falls by exactly one per hit: 30
                // enters phase 2, 20 phase 3, and 10 only pauses.
                if (health == 0)
                {
                    returnBorders();
                    EndScreen();
                    gameData.hasBeatLastDefender = true;
                    Destroy(this.gameObject);
                }
                else if (health == 30)
                {
                    phase = 2;
                    PAUSED = true;
                    Invoke("togglePAUSED", 3f);
                }
                else if (health == 20)
                {
                    phase = 3;
                    PAUSED = true;
                    Invoke("togglePAUSED", 3f);
                }
                else if (health == 10)
                {
                    PAUSED = true;
                    Invoke("togglePAUSED", 3f);
                }
            }

        }
    }

    private void EndScreen()
    {
        // Same "Music" check as the menu buttons picks the scene to unload; the area is reset to
        // StartScreen, which LoadSave maps to build index 1, before build index 36 loads.
        int last = SceneManager.sceneCount - 1;
        if (SceneManager.GetSceneAt(last - 1).name != "Music")
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(last - 1), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }
        else
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(last), UnloadSceneOptions.UnloadAllEmbeddedSceneObjects);
        }

        Cursor.visible = true;
        gameData.lastSignificantGameArea = "StartScreen";
        gameData.lastRoom = gameData.lastSignificantGameArea;
        SceneManager.LoadScene(36, LoadSceneMode.Additive);
        Resources.UnloadUnusedAssets();
    }

    private void returnBorders()
    {
        // Clearing bossTrigger stops Update from scheduling attacks and OnTriggerStay2D from
        // counting hits.
        spawn.SetActive(true);
        gameData.bossTrigger = false;
    }

    private void togglePAUSED()
    {
        PAUSED = false;
    }
}
