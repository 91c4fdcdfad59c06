using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays Unity's part for a test: an empty world, a new game's data, a save file of its own.</summary>
public abstract class Host
{
    /// <summary>
    /// Layer index for floors; the masks built from it are 1 &lt;&lt; 8, which is 256.
    /// </summary>
    protected const int Ground = 8;
    protected GameObject player, hitbox;
    protected PlayerMovement movement;
    protected Attack attack;
    protected Text lives;
    protected AudioSource deathSound;

    // gameData as a launch leaves it
    static readonly (FieldInfo field, object value)[] launch =
        typeof(gameData).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>
    /// xUnit creates a new instance for every test, so each test starts from Restart.
    /// </summary>
    protected Host() => Restart();

    protected static void Restart()
    {
        Engine.Reset();
        foreach (var (field, value) in launch)
        {
            // Puts every captured static field of gameData back to the value it had when this
            // class was first loaded.
            field.SetValue(null, value);
        }
        // A new empty temp file for each test, so a save written by one test is never read by
        // another.
        PlayerPrefs.path = Path.GetTempFileName();
    }

    protected static void Frames(float seconds, float step = 0.05f)
    {
        // The count is rounded so float error in the quotient cannot drop a step. For example, 1.9
        // s at 0.05 s per step gives 38 steps.
        for (int i = 0; i < System.Math.Round(seconds / step); i++)
        {
            Engine.Step(step);
        }
    }

    protected static void Tap(string button)
    {
        Input.Hold(button);
        Input.Release(button);
        Engine.Step(0.05f);
    }

    protected static void Tap(KeyCode key) => Tap(key.ToString());

    protected static string Scenes()
    {
        var names = new string[SceneManager.sceneCount];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = SceneManager.GetSceneAt(i).name;
        }
        return string.Join(", ", names);
    }

    /// <summary>Music, then the room, as New Game leaves them.</summary>
    protected static void Room(int buildIndex)
    {
        // Music is loaded before the first scene is unloaded. Scenes() then reads "Music, "
        // followed by the room's name, which is what the tests compare against.
        SceneManager.LoadScene(34, LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(0), UnloadSceneOptions.None);
        SceneManager.LoadScene(buildIndex, LoadSceneMode.Additive);
        Engine.Step(0.05f);
    }

    protected static GameObject Thing(string name, string tag = "Untagged", float x = 0, float y = 0)
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.position = new Vector3(x, y);
        return thing;
    }

    /// <summary>Ground named "Tilemap" on the ground layer, its top at y 0.</summary>
    protected static GameObject Floor(float x, float width)
    {
        // The box is 1 high and centred at y -0.5, so its top sits at y 0.
        var floor = Thing("Tilemap", x: x, y: -0.5f);
        floor.layer = Ground;
        floor.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return floor;
    }

    /// <summary>The Player standing on the ground, with its "AttackHitbox" child.</summary>
    protected PlayerMovement Player(float x = 0, float y = 0.5f)
    {
        // The floor is 40 wide and centred on the player, spanning x - 20 to x + 20. A player at y
        // 0.5 with a unit box rests on it.
        Floor(x, 40);
        player = Thing("Player", x: x, y: y);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        lives = new GameObject("Lives").AddComponent<Text>();
        deathSound = player.AddComponent<AudioSource>();
        movement = player.AddComponent<PlayerMovement>().Set("jumpableGround", (LayerMask)(1 << Ground))
            .Set("jumpSoundEffect", player.AddComponent<AudioSource>()).Set("deathSoundEffect", deathSound).Set("livesText", lives);
        // Created as a child of the player so that it moves with the player.
        hitbox = Thing("AttackHitbox", x: x, y: y);
        hitbox.transform.SetParent(player.transform);
        hitbox.AddComponent<CapsuleCollider2D>();
        attack = hitbox.AddComponent<Attack>();
        return movement;
    }

    /// <summary>Strikes the target from the AttackHitbox with a new attack, the last one's cooldown over.</summary>
    protected void Strike(GameObject target)
    {
        // Waits one second first so the previous attack's 1 s cooldown has run out.
        Frames(1f);
        Tap("Fire1");
        // The hitbox's collider is handed to the target as the trigger contact.
        target.SendMessage("OnTriggerStay2D", hitbox.GetComponent<CapsuleCollider2D>());
    }

    protected static EnemyMovement Enemy(string type, float x, float y = 0.5f, GameObject projectile = null)
    {
        // Find sees only active objects, so an inactive "Enemies" would cause a second one to be
        // created.
        if (GameObject.Find("Enemies") == null)
        {
            new GameObject("Enemies");
        }
        var enemy = Thing(type, "Enemy", x, y);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Animator>();
        var behaviour = enemy.AddComponent<EnemyMovement>().Set("EnemyType", type).Set("distanceFromEdge", 1f).Set("jumpableGround", (LayerMask)(1 << Ground));
        behaviour.projectile = projectile;
        return behaviour;
    }

    protected static GameObject Prefab(string name)
    {
        var prefab = Thing(name);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<SpriteRenderer>();
        return Engine.Asset(prefab);
    }

    /// <summary>
    /// Throws if the behaviour has no private instance field named "health".
    /// </summary>
    protected static int Health(MonoBehaviour behaviour) =>
        (int)behaviour.GetType().GetField("health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(behaviour);

    /// <summary>How many active objects bear the name; they are renamed so that the next count sees only new ones.</summary>
    protected static int Count(string name)
    {
        int count = 0;
        // Each object found is renamed, so Find moves on to the next one and the loop ends once
        // none are left.
        for (GameObject found; (found = GameObject.Find(name)) != null; count++)
        {
            found.name = "Counted";
        }
        return count;
    }
}
