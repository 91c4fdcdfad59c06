/*
 * Runs a three-phase boss fight. While gameData.bossTrigger is set and the boss isn't paused,
 * Update walks it toward the player and picks a random attack whenever readyToAttack comes back
 * on. Update also sets the animator state. Timing is kept with Invoke callbacks that flip flags
 * back (ToggleAttack, AttackToggle, togglePAUSED, startMove). Player hits reach it through
 * OnTriggerStay2D and lower health. Lower health switches phases and, at zero, destroys the boss,
 * reactivates spawn and records the win in gameData.
 */
using UnityEngine;

public class GrasslandsServant : MonoBehaviour
{
    private Rigidbody2D rb;
    private BoxCollider2D coll;
    private SpriteRenderer sprite;
    private Animator anim;
    public PlayerMovement playerMovement;
    public Attack attack;

    private bool move = true;
    [SerializeField] private GameObject VoidSpirit;
    private string attackType = "";
    private bool attacking = false;
    private int dir;
    private bool PAUSED = false;

    private int health = 30;

    private int phase = 1;

    [SerializeField] private GameObject spawn;

    private bool readyToAttack = false;
    private int num = 3;
    private bool JustAttacked = false;

    [SerializeField] private GameObject VOIDBUBBLE;

    private void Start()
    {
        // Destroy is deferred to the end of the frame, so the lookups and the first ToggleAttack
        // below still run on an already-beaten boss.
        if (gameData.hasBeatGrasslandsKing)
        {
            Destroy(this.gameObject);
            returnBorders();
        }
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<BoxCollider2D>();
        playerMovement = FindObjectOfType<PlayerMovement>();
        attack = FindObjectOfType<Attack>();
        sprite = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        Invoke("ToggleAttack", 4f);
    }

    private void Update()
    {
        float diff = rb.position.x - playerMovement.rb.position.x;
        if (!PAUSED && gameData.bossTrigger)
        {
            if (move && !attacking)
            {
                Invoke("stopMove", 2f);
                // A positive diff means the boss is right of the player. For example, boss x=4 and
                // player x=1 give diff=3, so it walks left at -5 with dir=-1. dir also aims every
                // projectile and cartwheel.
                if ((diff) > 0)
                {
                    dir = -1;
                    rb.velocity = new Vector2(-5f, 0);
                    sprite.flipX = false;
                }
                else
                {
                    rb.velocity = new Vector2(5f, 0);
                    sprite.flipX = true;
                    dir = 1;
                }
            }
        }

        // The first attack comes four seconds after Start. Each choice then clears readyToAttack
        // and rearms it four seconds later.
        if (!PAUSED && readyToAttack && gameData.bossTrigger)
        {
            int val = chooseRandomAttack();
            if (val == 1)
            {
                Cartwheel();
            }
            else if (val == 2)
            {
                LaunchVoidSpirit();
            } else if (val == 3)
            {
                SpawnVoidBubble();
            } else if (val == 4)
            {
                JumpingCartwheel();
            } else if (val == 5)
            {
                LaunchVoidSpirits();
            }
        }



        // Paused or standing still shows state 0. Cartwheels show state 1, and any horizontal
        // motion shows state 2.
        if (PAUSED == true)
        {
            anim.SetInteger("state", 0);
        } else if (attacking && attackType == "cartwheel") {
            anim.SetInteger("state", 1);
        } else if (rb.velocity.x != 0)
        {
            anim.SetInteger("state", 2);
        }
        else
        {
            anim.SetInteger("state", 0);
        }

    }

    private void toggleJustAttacked()
    {
        JustAttacked = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "AttackHitbox")
        {
            // JustAttacked blocks further hits for half a second, so a hitbox that stays
            // overlapping does not drain health every frame.
            if (!JustAttacked && playerMovement.attacking && (attack.hasAttacked == 0) && playerMovement.pressedAttack)
            {
                JustAttacked = true;
                Invoke("toggleJustAttacked", .5f);
                health--;
                // Health drops by exactly one per hit from 30, so these equality checks are each
                // reached once. Reaching 20 or 10 enters the next phase and freezes the boss for
                // three seconds.
                if (health == 0)
                {
                    Destroy(this.gameObject);
                    returnBorders();
                    gameData.hasBeatGrasslandsKing = true;
                } else if(health == 20)
                {
                    phase = 2;
                    PAUSED = true;
                    Invoke("togglePAUSED", 3f);
                }
                else if (health == 10)
                {
                    phase = 3;
                    PAUSED = true;
                    Invoke("togglePAUSED", 3f);
                }
            }
        }
    }

    private void returnBorders()
    {
        spawn.SetActive(true);
        gameData.bossTrigger = false;
    }

    private void AttackToggle()
    {
        attacking = false;
    }

    private void togglePAUSED()
    {
        PAUSED = false;
    }

    /// <summary>
    /// Fires one projectile three units ahead in the facing direction at 10 units/s. Its sprite is
    /// flipped when heading right, and it is parented to the boss.
    /// </summary>
    private void LaunchVoidSpirit()
    {
        attackType = "launchvoidspirit";
        GameObject ball = Instantiate(VoidSpirit, new Vector3(this.transform.position.x + (3 * dir), this.transform.position.y), Quaternion.identity);
        ball.transform.parent = this.gameObject.transform;
        ball.GetComponent<Rigidbody2D>().velocity = new Vector3(dir * 10, 0);
        SpriteRenderer ballSprite = ball.GetComponent<SpriteRenderer>();
        if(dir == -1)
        {
            ballSprite.flipX = false;
        } else
        {
            ballSprite.flipX = true;
        }

    }

    /// <summary>
    /// Calls itself again one second later while num is above zero. Starting at 3, it fires three
    /// shots at one-second intervals, each aimed with the current dir. The fourth call resets num
    /// for the next volley.
    /// </summary>
    private void LaunchVoidSpirits()
    {
        attackType = "launchvoidspirit";
        if (num > 0)
        {
            GameObject ball = Instantiate(VoidSpirit, new Vector3(this.transform.position.x + (3 * dir), this.transform.position.y), Quaternion.identity);
            ball.transform.parent = this.gameObject.transform;
            ball.GetComponent<Rigidbody2D>().velocity = new Vector3(dir * 10, 0);
            SpriteRenderer ballSprite = ball.GetComponent<SpriteRenderer>();
            if (dir == -1)
            {
                ballSprite.flipX = false;
            }
            else
            {
                ballSprite.flipX = true;
            }
            num--;
            Invoke("LaunchVoidSpirits", 1f);
        }

        else
        {
            num = 3;
        }
    }
    

    private void Cartwheel()
    {
        // Setting attacking stops the walk in Update for the two seconds until AttackToggle clears
        // it.
        sprite.flipX = !sprite.flipX;
        Invoke("AttackToggle", 2f);
        attackType = "cartwheel";
        attacking = true;
        if (dir == -1)
        {
            rb.velocity = new Vector2(-10f, 0f);
        }
        else
        {
            rb.velocity = new Vector2(10f, 0f);
        }
    }

    private void JumpingCartwheel()
    {
        sprite.flipX = !sprite.flipX;
        Invoke("AttackToggle", 2f);
        attackType = "cartwheel";
        attacking = true;
        if (dir == -1)
        {
            // Same dash as Cartwheel plus an upward speed of 5, which makes it a jump.
            rb.velocity = new Vector2(-10f, 5f);
        }
        else
        {
            rb.velocity = new Vector2(10f, 5f);
        }
    }

    private void SpawnVoidBubble()
    {

        // -3 * dir places the bubble behind the boss and one unit up.
        GameObject ball = Instantiate(VOIDBUBBLE, new Vector3(this.transform.position.x + (-3 * dir), this.transform.position.y + 1), Quaternion.identity);
        ball.transform.parent = this.gameObject.transform;
    }

    private int chooseRandomAttack()
    {
        readyToAttack = false;
        Invoke("ToggleAttack", 4f);
        System.Random rnd = new System.Random();
        if (phase == 1)
        {
            // Next excludes its upper bound, so phase 1 draws 1–3. Phase 2 adds JumpingCartwheel
            // (4), and phase 3 adds the volley (5).
            return rnd.Next(1, 4);
        }
        else if (phase == 2)
        {
            return rnd.Next(1, 5);
        }
        else
        {
            return rnd.Next(1, 6);
        }
    }

    private void ToggleAttack()
    {
        readyToAttack = true;
    }

    private void stopMove()
    {
        // This makes a cycle of two seconds walking and then two seconds standing.
        move = false;
        Invoke("startMove", 2f);
    }

    private void startMove()
    {
        move = true;
    }
}
