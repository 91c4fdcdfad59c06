using UnityEngine;

// Controls an individual enemies behaviours
public class EnemyMovement : MonoBehaviour
{
   // Audio for the enemy's footsteps
   private AudioSource footsteps;
   // Gets the GameObject which contains all the enemies
   public GameObject enemies;

   // Gets a reference to the player to see where the player is
   public PlayerMovement playerMovement;
   // Gets a reference to the player's attack for when the enemy is hit
   public Attack attack;

   // Gets the enemy's animator for animations
   private Animator anim;
   // Tells what should be collideable
   [SerializeField] private LayerMask jumpableGround;
   // Used to determine when enemies are at the end of a platform so they can turn around
   [SerializeField] private float distanceFromEdge;

   // Enemy's various components
   private Rigidbody2D rb;
   private BoxCollider2D coll;
   private SpriteRenderer sprite;
   private Transform transform;

   // Used to determine which enemy we are currently dealing with
   [SerializeField] private string EnemyType;

   // Holds jumper's current state so that it can update its animator
   private enum JumperState { walking, jumping, falling }
   private JumperState jumperState;

   // All enemies have a set health
   [SerializeField] private int health;

   // Whether or not the enemy is currently colliding
   public int isColliding;
   // Whether or not the enemy just collided - used for knockback
   public int justCollided;

   // Used to determine when throwers last threw
   private bool thrownRecently;
   // Used to determine when voidspitters last attacked
   private bool attackedRecently;

   // Used for voidspitters
   private bool attacking;

   // Whether or not the footsteps audio is playing
   private bool footstepsPlaying;

   // Projectile GameObject for throwers, voidblobs, and clouds
   public GameObject projectile;

   private AudioSource song;
   private bool throwing;
   private bool JustAttacked;

   // Various attributes for each enemy so that they can be individually adjusted
   private Crawler crawler = new Crawler();
   private Jumper jumper = new Jumper();
   private Sprinter sprinter = new Sprinter();
   private Thrower thrower = new Thrower();
   private VoidSpitter voidspitter = new VoidSpitter();
   private VoidBlob voidblob = new VoidBlob();
   private VoidBubble voidbubble = new VoidBubble();
   private Cloud cloud = new Cloud();
   private CloudRunner cloudRunner = new CloudRunner();

   /// <summary>
   /// Each enemy creates its own copies of these classes, so changes to direction stay per enemy.
   /// </summary>
   public class Crawler {
      public bool justCollided = false;
      public int speed = 2;
      public int knockback = 5;
      public int direction = -1;
      public int health = 3;
   }

   public class Jumper {
      public bool justCollided = false;
      public bool hasRecentlyJumped = false;
      public bool jumping = false;
      public float speed = 1;
      public int knockback = 5;
      public int direction = -1;
      public int health = 2;
   }

   public class Thrower {
      public bool justCollided = false;
      public int speed = 1;
      public int knockback = 3;
      public int direction = -1;
      public int health = 4;
   }

   public class Sprinter {
      public bool justCollided = false;
      public int speed = 4;
      public int knockback = 5;
      public int direction = -1;
      public int health = 3;
   }

   public class VoidSpitter {
      public bool justCollided = false;
      public int speed = 3;
      public int knockback = 2;
      public int direction = -1;
      public int health = 3;
   }

   public class VoidBlob {
      public bool justCollided = false;
      public int speed = 5;
      public int knockback = 2;
      public int direction = -1;
      public int health = 2;
   }

   public class VoidBubble {
      public bool justCollided = false;
      public int speed = 1;
      public int knockback = 2;
      public int direction = -1;
      public int health = 2;
   }

   public class Cloud {
      public bool justCollided = false;
      public float speed = 1.5f;
      public int knockback = 2;
      public int direction = -1;
      public int health = 1;
   }

   public class CloudRunner {
      public bool justCollided = false;
      public int speed = 4;
      public int knockback = 5;
      public int direction = -1;
      public int health = 3;
   }

   // Start is called before the first frame update
   void Start()
   {
      // Gets the enemies GameObject
      enemies = GameObject.Find("Enemies");

      // Gets the enemy's components for their use
      rb = GetComponent<Rigidbody2D>();
      coll = GetComponent<BoxCollider2D>();
      sprite = GetComponent<SpriteRenderer>();
      anim = GetComponent<Animator>();
      transform = GetComponent<Transform>();

      // Most, but not all, enemies start by facing left
      sprite.flipX = true;

      // Finds the player game object to see if the enemy is near the player
      playerMovement = FindObjectOfType<PlayerMovement>();
      attack = FindObjectOfType<Attack>();

      // Adds an audio source for the footsteps audio
      footsteps = gameObject.AddComponent<AudioSource>();
      // The clip is loaded by name from a Resources folder.
      footsteps.clip = Resources.Load<AudioClip>("EnemyFootsteps");
      footsteps.volume = 0.3f;

      // Gets enemy's specific health
      if (EnemyType == "Jumper")
      {
         health = jumper.health;
      }
      else if (EnemyType == "Crawler")
      {
         health = crawler.health;
      }
      else if (EnemyType == "Sprinter")
      {
         health = sprinter.health;
      }
      else if (EnemyType == "Thrower")
      {
         health = thrower.health;
      }
      else if (EnemyType == "VoidSpitter")
      {
         health = voidspitter.health;
      }
      else if (EnemyType == "VoidBlob")
      {
         health = voidblob.health;
      }
      else if (EnemyType == "VoidBubble")
      {
         health = voidbubble.health;
      }
      else if (EnemyType == "Cloud" || EnemyType == "SmallCloud")
      {
         health = cloud.health;
      }
      else if (EnemyType == "CloudRunner")
      {
         health = cloudRunner.health;
      }
   }

   // Update is called once per frame
   void Update()
   {
      // Gets the rigidbody again if it is missing
      if (rb == null)
      {
         rb = GetComponent<Rigidbody2D>();
      }

      // Reset footsteps as soon as it stops playing
      if (!footsteps.isPlaying)
      {
         footstepsPlaying = false;
      }

      // Used to determine if the enemy is at the edge of a platform
      RaycastHit2D down = isNotAtEndOfPlatform();
      if (EnemyType == "Crawler")
      {
         // isColliding is 1 from a hit until any trigger exit. While it is 1 this branch leaves
         // velocity alone, so the knockback velocity set in OnTriggerStay2D keeps acting.
         if (isColliding != 1)
         {
            // Crawler turns around if at the edge of a platform
            // Some checks are needed for true walls as there would be an error with trying to access the collider on non existent floor
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox"))
            {
               crawler.direction *= -1;
               sprite.flipX = !sprite.flipX;
            }

            // justCollided stays 1 for 2 seconds after a hit. During that time the current x
            // velocity is kept instead of the walking speed, so knockback momentum is not
            // overwritten.
            if (justCollided == 1)
            {
               // Crawler will only knockback in the x axis
               rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
               anim.SetBool("Idle", true);
            }
            else
            {
               // Travel is opposite to the sign of direction. With the starting direction of -1
               // and speed 2, x velocity is +2.
               rb.velocity = new Vector3(crawler.speed * -crawler.direction, rb.velocity.y, 0);
               anim.SetBool("Idle", false);
               if (!footstepsPlaying)
               {
                  footstepsPlaying = true;
                  footsteps.Play();
               }
            }

         }
      }
      else if (EnemyType == "Jumper")
      {
         if (isColliding != 1)
         {
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox")) // Turns around on edge of platform
            {
               // Missing floor is only an edge while the jumper is not jumping and vertical speed
               // is within ±0.1. In the air the same miss marks it as falling instead.
               if (jumper.jumping == false && rb.velocity.y >= -0.1f && rb.velocity.y <= 0.1f)
               {
                  jumper.direction *= -1;
                  sprite.flipX = !sprite.flipX;
               }
               else if (rb.velocity.y <= 0)
               {
                  jumperState = JumperState.falling;
               }
            }
            else if (down.collider.gameObject.name == "Tilemap" && rb.velocity.y <= 0)
            {
               jumper.jumping = false;
               jumperState = JumperState.walking;
               if (!footstepsPlaying)
               {
                  footstepsPlaying = true;
                  footsteps.Play();
               }
            }

            if (justCollided == 1)
            {
               // Knockback
               rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
            }
            else if (System.Math.Abs((playerMovement.rb.position.x - rb.position.x)) < 5 && jumper.hasRecentlyJumped == false)
            {
               // Handles the jumping animation and the actual physical implementation of jumping
               jumper.jumping = true;
               jumper.hasRecentlyJumped = true;
               jumperState = JumperState.jumping;
               Invoke("toggleHasRecentlyJumped", 6);
               rb.velocity = new Vector3(jumper.speed * -jumper.direction, 8, 0);
            }
            else // Normal walking
            {
               rb.velocity = new Vector3(jumper.speed * -jumper.direction, rb.velocity.y, 0);
            }
         }

         // This runs after the edge checks, so an exactly zero vertical speed overrides the
         // jumping and falling states.
         if (rb.velocity.y == 0) // Walking animation
         {
            jumperState = JumperState.walking;
         }

         // The animator integer depends on the enum order: walking is 0, jumping 1, falling 2.
         // Reordering JumperState changes what the animator receives.
         anim.SetInteger("state", (int)jumperState); // Updates the animator

      }
      else if (EnemyType == "Sprinter")
      {
         if (isColliding != 1)
         {
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox")) // Turns around on edge of platform
            {
               sprinter.direction *= -1;
               sprite.flipX = !sprite.flipX;
            }

            if (justCollided == 1)
            {
               // Sprinters can only be knocked back on the x axis
               rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
               anim.SetBool("Idle", true);
            }
            else
            {
               rb.velocity = new Vector3(sprinter.speed * -sprinter.direction, rb.velocity.y, 0);
               anim.SetBool("Idle", false);
               if (!footstepsPlaying)
               {
                  footstepsPlaying = true;
                  footsteps.Play();
               }
            }

         }
      }
      else if (EnemyType == "Thrower")
      {
         if (isColliding != 1)
         {
            // Some checks are needed for true walls as there would be an error with trying to access the collider on non existent floor
            // Also detecting players bullets is required to stop infinite projectiles raining down
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.tag != "Projectile" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox")) // Turns around on edge of platform
            {
               // Throwers only turn while vertical speed is within ±0.1, so they do not reverse in
               // mid-air.
               if (rb.velocity.y >= -0.1f && rb.velocity.y <= 0.1f)
               {
                  thrower.direction *= -1;
                  sprite.flipX = !sprite.flipX;
               }
            }

            if (justCollided == 1)
            {
               // Throwers will only be knocked back on the x axis
               rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
               anim.SetBool("Idle", true);
            }
            else
            {
               if (!throwing)
               {
                  rb.velocity = new Vector3(thrower.speed * -thrower.direction, rb.velocity.y, 0);
               }
               else
               {
                  // If throwers are in the middle of their throw animation we lock their movement to avoid weird tweening
                  rb.velocity = new Vector3(0, rb.velocity.y, 0);
               }
               anim.SetBool("Idle", false);
               if (!footstepsPlaying)
               {
                  footstepsPlaying = true;
                  footsteps.Play();
               }

               // Determines if the thrower is close to the player and fires a projectile and goes on a cooldown before calling another
               if (System.Math.Abs((rb.position.x - playerMovement.rb.position.x)) < 10 && System.Math.Abs((rb.position.x - playerMovement.rb.position.x)) > 2 && System.Math.Abs((rb.position.y - playerMovement.rb.position.y)) < 4 && thrownRecently == false)
               {
                  thrownRecently = true;
                  throwing = true;
                  Invoke("toggleHasThrownRecently", 5);
                  Invoke("toggleThrow", 1);
                  Invoke("ThrowerProjectile", .2f);
                  anim.SetBool("Throwing", true);
               }
            }
         }
      }
      else if (EnemyType == "VoidSpitter")
      {
         if (isColliding != 1)
         {
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox")) // Turns around on edge of platform
            {
               if (!attacking)
               {
                  voidspitter.direction *= -1;
                  sprite.flipX = !sprite.flipX;
               }
            }

            // If voidspitters are in the middle of their attack animation we lock their movement to avoid weird tweening
            if (!attacking)
            {
               if (justCollided == 1)
               {
                  // Voidspitters will only be knocked back on the x axis
                  rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
                  anim.SetBool("idle", true);
                  anim.SetBool("walking", false);
                  anim.SetBool("attacking", false);
               }
               else
               {
                  rb.velocity = new Vector3(voidspitter.speed * -voidspitter.direction, rb.velocity.y, 0);
                  anim.SetBool("idle", false);
                  anim.SetBool("walking", true);
                  anim.SetBool("attacking", false);
                  if (!footstepsPlaying)
                  {
                     footstepsPlaying = true;
                     footsteps.Play();
                  }
               }
            }
         }

         // If voidspitters are close to the player then they play their attack animation before facilitating a physical attack and go on a cooldown
         if (System.Math.Abs((rb.position.x - playerMovement.rb.position.x)) < 3 && System.Math.Abs((rb.position.y - playerMovement.rb.position.y)) < 1.5 && attackedRecently == false)
         {
            attackedRecently = true;
            attacking = true;
            // Vector2.right times (direction, 0) is (direction, 0), a cast along the sign of
            // direction. When ground lies within 1 unit there, the spitter is moved one unit the
            // other way.
            if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(voidspitter.direction, 0), 1, jumpableGround)) // Checks if there is ground in front of it
            {
               rb.position = new Vector2(rb.position.x + (voidspitter.direction * -1), rb.position.y);
            }
            Invoke("toggleAttackedRecently", 5);
            Invoke("toggleAttacking", 2);
            anim.SetBool("idle", false);
            anim.SetBool("walking", false);
            anim.SetBool("attacking", true);

         }
      }
      else if (EnemyType == "VoidBlob")
      {
         if (isColliding != 1)
         {
            // Again, some weird values are needed due to laggy enemies not having floors sometimes w/ the coin excluded as it would be an edge case
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox" && attacking == false)) // Turns around on edge of platform
            {
               voidblob.direction *= -1;
               sprite.flipX = !sprite.flipX;
               if (!footstepsPlaying)
               {
                  footstepsPlaying = true;
                  footsteps.Play();
               }
            }

            // Void blob doesn't get a special animation but it does have the same kind of cooldown as the thrower, however they throw from a distance
            if (!attackedRecently && System.Math.Abs(playerMovement.rb.position.x - rb.position.x) < 4.5)
            {
               // The blob spawns 3 units along its travel direction and 1 unit up. With direction
               // -1 that is x + 3.
               GameObject proj = GameObject.Instantiate(projectile, new Vector3(transform.position.x + -3 * voidblob.direction, transform.position.y + 1, 0), Quaternion.identity);
               proj.transform.parent = enemies.transform; // Places the projectile under the enemies GameObject
               attackedRecently = true; // Goes on a cooldown
               Invoke("toggleAttackedRecently", 10);
            }
            else if (justCollided == 1)
            {
               // Knockback
               rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
            }
            else
            {
               rb.velocity = new Vector3(voidblob.speed * -voidblob.direction, rb.velocity.y, 0);
            }
         }
      }
      else if (EnemyType == "VoidBubble")
      {
         if (isColliding != 1)
         {
            int directionModifier = 0;
            // Finds the player's y position
            if (rb.position.y - playerMovement.rb.position.y > 0)
            {
               directionModifier = -1;
            }
            else
            {
               directionModifier = 1;
            }
            // Finds the player's x position
            if (rb.position.x - playerMovement.rb.position.x > 0)
            {
               sprite.flipX = false;
               voidbubble.direction = -1;
            }
            else
            {
               sprite.flipX = true;
               voidbubble.direction = 1;
            }
            Vector2 dir;
            // dif runs from player to enemy, so subtracting dir closes 1.5% of the gap per Update
            // call. A gap of 10 gives a 0.15 step.
            Vector2 dif = new Vector2(rb.position.x - playerMovement.rb.position.x, rb.position.y - playerMovement.rb.position.y);
            if (justCollided == 1)
            {
               dir = new Vector2(0, 0);
            }
            else
            {
               dir = new Vector2(dif.x * 0.015f, dif.y * 0.015f);
            }

            // Ends up moving the void bubble slowly towards the player while allowing it to get trapped in the walls of the level, but then have some dynamic maneuvering to get out
            if (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(voidbubble.direction, 0), 0.25f, jumpableGround) || (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.up, 0.25f, jumpableGround) || directionModifier != 1))
            {
               // It is also skipped when a wall is ahead and the floor blocks a needed drop.
               if (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(voidbubble.direction, 0), 0.25f, jumpableGround) || (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.25f, jumpableGround) || directionModifier != -1))
               {
                  // Otherwise, a wall ahead allows vertical movement only. A blocking ceiling or
                  // floor in the needed direction allows horizontal movement only. With nothing
                  // blocking, both axes move.
                  if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(voidbubble.direction, 0), 0.25f, jumpableGround))
                  {
                     // Position is written on the transform, so rigidbody velocity plays no part
                     // in this movement.
                     transform.position = new Vector2(rb.position.x, rb.position.y - dir.y);
                  }
                  else if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.up, 0.25f, jumpableGround) && directionModifier == 1)
                  {
                     transform.position = new Vector2(rb.position.x - dir.x, rb.position.y);
                  }
                  else if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.25f, jumpableGround) && directionModifier == -1)
                  {
                     transform.position = new Vector2(rb.position.x - dir.x, rb.position.y);
                  }
                  else
                  {
                     transform.position = new Vector2(rb.position.x - dir.x, rb.position.y - dir.y);
                  }
               }
            }
         }
      }
      else if (EnemyType == "Cloud" || EnemyType == "SmallCloud")
      {
         // Cloud functions much like the void bubble, but moves slower and only chases the player when they are close
         if (isColliding != 1)
         {
            int directionModifier = 0;
            if (rb.position.y - playerMovement.rb.position.y > 0)
            {
               directionModifier = -1;
            }
            else
            {
               directionModifier = 1;
            }
            if (rb.position.x - playerMovement.rb.position.x > 0)
            {
               // The flipX values here are the reverse of those used for the void bubble.
               sprite.flipX = true;
               cloud.direction = -1;
            }
            else
            {
               sprite.flipX = false;
               cloud.direction = 1;
            }
            Vector2 dir;
            Vector2 dif = new Vector2(rb.position.x - playerMovement.rb.position.x, rb.position.y - playerMovement.rb.position.y);
            if (justCollided == 1)
            {
               dir = new Vector2(0, 0);
            }
            else
            {
               // Each Update call closes 0.8% of the gap. A gap of 5 gives a 0.04 step.
               dir = new Vector2(dif.x * (.8f / 100), dif.y * (.8f / 100));
            }
            // Clouds only move while the player is within 7.5 units horizontally.
            if (System.Math.Abs(rb.position.x - playerMovement.rb.position.x) < 7.5)
            {
               if (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(cloud.direction, 0), 0.25f, jumpableGround) || (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.up, 0.25f, jumpableGround) || directionModifier != 1))
               {
                  if (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(cloud.direction, 0), 0.25f, jumpableGround) || (!Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.25f, jumpableGround) || directionModifier != -1))
                  {
                     if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.right * new Vector2(cloud.direction, 0), 0.25f, jumpableGround))
                     {
                        transform.position = new Vector2(rb.position.x, rb.position.y - dir.y);
                     }
                     else if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.up, 0.25f, jumpableGround) && directionModifier == 1)
                     {
                        transform.position = new Vector2(rb.position.x - dir.x, rb.position.y);
                     }
                     else if (Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0f, Vector2.down, 0.25f, jumpableGround) && directionModifier == -1)
                     {
                        transform.position = new Vector2(rb.position.x - dir.x, rb.position.y);
                     }
                     else
                     {
                        transform.position = new Vector2(rb.position.x - dir.x, rb.position.y - dir.y);
                     }
                  }
               }

            }
         }
      }
      if (EnemyType == "CloudRunner")
      {
         if (isColliding != 1)
         {
            if (down.collider == null || (down.collider.gameObject.name != "Tilemap" && down.collider.tag != "Coin" && down.collider.gameObject.name != "Player" && down.collider.gameObject.name != "AttackHitbox")) // Turns around on edge of platform
            {
               cloudRunner.direction *= -1;
               sprite.flipX = !sprite.flipX;
            }

            // Cloudrunners have an idle animation because they're super cool and can get knocked back on the x axis
            if (justCollided == 1)
            {
               rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y, 0);
               anim.SetBool("Idle", true);
            }
            else
            {
               rb.velocity = new Vector3(cloudRunner.speed * -cloudRunner.direction, rb.velocity.y, 0);
               anim.SetBool("Idle", false);
               if (!footstepsPlaying)
               {
                  footstepsPlaying = true;
                  footsteps.Play();
               }
            }

         }
      }
   }

   // Invoke Methods
   void toggleHasRecentlyJumped()
   {
      jumper.hasRecentlyJumped = false;
   }

   void toggleAttackedRecently()
   {
      attackedRecently = false;
   }

   void toggleAttacking()
   {
      attacking = false;
   }

   void toggleThrow()
   {
      anim.SetBool("Throwing", false);
      throwing = false;
   }
   void toggleHasThrownRecently()
   {
      thrownRecently = false;
   }
   void toggleJustCollided()
   {
      justCollided = 0;
   }

   void toggleJustAttacked()
   {
      JustAttacked = false;
   }

   // Are we colliding with the player's attack? If so, take damage
   void OnTriggerStay2D(Collider2D collision)
   {
      // Makes sure that not only is the player attacking AND the attack doesn't touch more than once
      if (collision.gameObject.name == "AttackHitbox" && playerMovement.attacking == true && attack.hasAttacked == 0 && playerMovement.pressedAttack == true && (JustAttacked == false)) // Is colliding with player
      {
         health -= 1;
         JustAttacked = true;
         Invoke("toggleJustAttacked", .5f);
         Debug.Log("Attacked:" + collision.name + ". Health: " + health);
         if (playerMovement.attackType == "Down")
         {
            // Down attack bouncing
            playerMovement.rb.velocity = new Vector2(playerMovement.rb.velocity.x, 10);
         }
         // Health drops by exactly 1 per hit, so a positive starting health reaches 0 on the last
         // hit.
         if (health == 0)
         {
            // Makes clouds extra delightful by exploding into more clouds
            if (EnemyType == "Cloud")
            {
               GameObject proj = GameObject.Instantiate(projectile, new Vector3(transform.position.x + -3 * cloud.direction, transform.position.y + 1, 0), Quaternion.identity);
               GameObject proj2 = GameObject.Instantiate(projectile, new Vector3(transform.position.x + -3 * -cloud.direction, transform.position.y + 1, 0), Quaternion.identity);
               proj.transform.parent = enemies.transform;
               proj2.transform.parent = enemies.transform;

            }
            // Destroy takes effect at the end of the frame, so the knockback below still runs on
            // the dying enemy.
            Destroy(gameObject);

         }
         // Setting this pauses Update's movement logic until OnTriggerExit2D.
         isColliding = 1;
         justCollided = 1;
         // After 2 seconds justCollided clears, and walking speed resumes.
         Invoke("toggleJustCollided", 2);
         float playerPos = collision.transform.position.x;
         // Knockback
         if (EnemyType == "Crawler")
         {
            // Knockback pushes away from the hitbox. A hitbox to the left gives +knockback, for
            // example +5 for a crawler.
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(crawler.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-crawler.knockback, rb.velocity.y, 0);
         }
         else if (EnemyType == "Jumper")
         {
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(jumper.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-jumper.knockback, rb.velocity.y, 0);
         }
         else if (EnemyType == "Sprinter")
         {
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(sprinter.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-sprinter.knockback, rb.velocity.y, 0);
         }
         else if (EnemyType == "Thrower")
         {
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(thrower.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-thrower.knockback, rb.velocity.y, 0);
         }
         else if (EnemyType == "VoidSpitter")
         {
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(voidspitter.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-voidspitter.knockback, rb.velocity.y, 0);
         }
         else if (EnemyType == "VoidBlob")
         {
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(voidblob.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-voidblob.knockback, rb.velocity.y, 0);
         }
         else if (EnemyType == "CloudRunner")
         {
            if (playerPos - transform.position.x < 0)
               rb.velocity = new Vector3(cloudRunner.knockback, rb.velocity.y, 0);
            else
               rb.velocity = new Vector3(-cloudRunner.knockback, rb.velocity.y, 0);
         }

      }

   }
   // If we're not colliding anymore then reset knockback
   void OnTriggerExit2D(Collider2D collision)
   {
      // Exit from any trigger, not only the attack hitbox, clears the flag.
      isColliding = 0;
   }

   // Checks a box on the floor just infront of the enemy to see if there's floor
   private RaycastHit2D isNotAtEndOfPlatform()
   {
      Vector3 edge;
      if (EnemyType == "Crawler")
      {
         // The probe is placed ahead in the direction of travel. With direction -1 and
         // distanceFromEdge 0.5, it sits 0.5 units right of the collider centre.
         edge = new Vector3(crawler.direction * distanceFromEdge * -1, 0, 0);
      }
      else if (EnemyType == "Jumper")
      {
         edge = new Vector3(jumper.direction * distanceFromEdge * -1, 0, 0);
      }
      else if (EnemyType == "Sprinter")
      {
         edge = new Vector3(sprinter.direction * distanceFromEdge * -1, 0, 0);
      }
      else if (EnemyType == "Thrower")
      {
         edge = new Vector3(thrower.direction * distanceFromEdge * -1, 0, 0);
      }
      else if (EnemyType == "VoidSpitter")
      {
         edge = new Vector3(voidspitter.direction * distanceFromEdge * -1, 0, 0);
      }
      else if (EnemyType == "VoidBlob")
      {
         edge = new Vector3(voidblob.direction * distanceFromEdge * -1, 0, 0);
      }
      else if (EnemyType == "CloudRunner")
      {
         edge = new Vector3(cloudRunner.direction * distanceFromEdge * -1, 0, 0);
      }
      else
      {
         // VoidBubble, Cloud and SmallCloud get a probe straight down from the centre. Their
         // branches in Update never read it.
         edge = new Vector3(0, 0, 0);
      }

      // Longer raycasts required for those living higher up (e.g. on structures as opposed to platforms)
      if (EnemyType == "VoidSpitter" || EnemyType == "CloudRunner")
      {
         return Physics2D.Raycast(coll.bounds.center + edge, Vector2.down, 2);
      }
      else
      {
         return Physics2D.Raycast(coll.bounds.center + edge, Vector2.down, 1);
      }
   }

   // If a new thrower projectile is needed it is called here
   private void ThrowerProjectile()
   {
      // The projectile spawns one unit along the travel direction. With direction -1 its velocity
      // is (3, 8).
      GameObject proj = GameObject.Instantiate(projectile, new Vector3(transform.position.x + -1 * thrower.direction, transform.position.y, 0), Quaternion.identity);
      proj.transform.parent = enemies.transform;
      proj.GetComponent<Rigidbody2D>().velocity = new Vector3(-thrower.direction * 3, 8, 0);
   }
}
