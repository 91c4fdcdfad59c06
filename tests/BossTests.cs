/*
 * Drives the three boss scripts through the stub engine's frame step. Boss<T> builds a boss beside
 * an inactive spawn and border. Each fight test then sorts every frame into an attack name with a
 * local Attack function, and Watch collects those names until all the expected ones have appeared.
 * Strikes hits the boss between phases, and the test checks health and the animator "state" before
 * the next Watch. The last two tests check bosses already beaten and the trigger that starts a
 * fight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossTests : Host
{
    GameObject spawn, border;

    /// <summary>
    /// Spawn and border start inactive, so a test can see a beaten boss or a fight trigger switch
    /// them. Each call replaces the spawn and border fields, so later asserts see only the last
    /// pair. Set finds the field by reflection and throws if the script has no field named "spawn".
    /// </summary>
    T Boss<T>(float x = 5) where T : MonoBehaviour, new()
    {
        spawn = Thing("Spawn0");
        border = Thing("Border0");
        spawn.SetActive(false);
        border.SetActive(false);
        var boss = Thing(typeof(T).Name, "Enemy", x, 0.5f);
        boss.AddComponent<Rigidbody2D>();
        boss.AddComponent<BoxCollider2D>();
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<Animator>();
        return boss.AddComponent<T>().Set("spawn", spawn);
    }

    /// <summary>
    /// The stub Animator gives 0 for a parameter that was never set.
    /// </summary>
    static int State(Component boss) => boss.GetComponent<Animator>().GetInteger("state");

    /// <summary>Runs frames until every expected attack was seen (or long past it) and gives what was seen.</summary>
    static IEnumerable<string> Watch(Func<string> attack, params string[] expected)
    {
        // A SortedSet returns the names in alphabetical order, which is why every expected array
        // in the asserts is alphabetical.
        var seen = new SortedSet<string>();
        // Stops at the first frame where every expected name has been seen. The cap is 4000 frames
        // of 0.05 s, 200 simulated seconds. Names beyond those expected still land in the set, and
        // the Assert.Equal in the caller then fails.
        for (int frame = 0; frame < 4000 && !seen.IsSupersetOf(expected); frame++)
        {
            Engine.Step(0.05f);
            // A null result means that frame showed no attack.
            if (attack() is string name)
            {
                seen.Add(name);
            }
        }
        return seen;
    }

    void Strikes(Component boss, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Strike(boss.gameObject);
        }
        // A fall under way (1 s) shows before the pause (3 s).
        Frames(1.05f);
    }

    [Fact]
    public void TheProtectorOfTheForestFightsInThreePhasesAndLeavesTheWayOpen()
    {
        Player();
        // Set returns its target, so the calls chain. The layer mask holds only the Ground bit.
        var boss = Boss<ProtectorOfTheForest>().Set("border", border).Set("jumpableGround", (LayerMask)(1 << Ground));
        boss.projectile = Prefab("Apple");
        // Engine.Asset takes these enemies out of the scene, so FindObjectsOfType counts only the
        // boss's copies of them.
        boss.thrower = Engine.Asset(Enemy("Thrower", 0, projectile: Prefab("Chomper")).gameObject);
        boss.jumper = Engine.Asset(Enemy("Jumper", 0).gameObject);
        var body = boss.GetComponent<Rigidbody2D>();
        gameData.bossTrigger = true;
        // Checks run in order, so a frame with several signs reports only the first one that
        // matches: jump, then fall, then apples, then spawn.
        string Attack()
        {
            // It does not spawn again while its spawn lives.
            int spawned = UnityEngine.Object.FindObjectsOfType(typeof(EnemyMovement)).Length;
            Assert.InRange(spawned, 0, 1);
            if (body.velocity.y == 10)
            {
                // Zeroing the velocity makes one jump count on one frame only.
                body.velocity = new Vector2(0, 0);
                return "jump";
            }
            return State(boss) == 1 ? "fall" : Count("Apple(Clone)") == 3 ? "apples" : spawned == 1 ? "spawn" : null;
        }

        // Nothing should have shown after 3.9 s.
        Frames(3.9f);
        Assert.Null(Attack());
        Assert.Equal(new[] { "fall", "jump" }, Watch(Attack, "fall", "jump"));
        Strikes(boss, 7);
        // Seven strikes leave 18, so this boss starts at 25 if each hit costs one. Eight more give
        // 10, and the last ten bring it to 0.
        Assert.Equal((18, 2), (Health(boss), State(boss)));
        Assert.Equal(new[] { "fall", "jump", "spawn" }, Watch(Attack, "fall", "jump", "spawn"));
        Strikes(boss, 8);
        Assert.Equal((10, 2), (Health(boss), State(boss)));
        Assert.Equal(new[] { "apples", "fall", "jump", "spawn" }, Watch(Attack, "apples", "fall", "jump", "spawn"));

        Strikes(boss, 10);
        // The stub's == treats a destroyed object as null, so this checks that the boss was
        // destroyed.
        Assert.True(boss == null);
        // Its spawned enemies go with it.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(EnemyMovement)));
        Assert.True(spawn.activeSelf && border.activeSelf && gameData.hasBeatProtectorOfTheForest);
        Assert.False(gameData.bossTrigger);
    }

    [Fact]
    public void TheProtectorKeepsFacingThePlayerAndItsJumpCarriesItTowardThePlayer()
    {
        // The player stands at x 10 and the boss at x 5, so the boss moves right at 2 after one
        // frame.
        Player(x: 10);
        var boss = Boss<ProtectorOfTheForest>().Set("jumpableGround", (LayerMask)(1 << Ground));
        boss.transform.position = new Vector3(5, 5);
        var body = boss.GetComponent<Rigidbody2D>();
        var sprite = boss.GetComponent<SpriteRenderer>();
        gameData.bossTrigger = true;
        Frames(0.05f);
        bool facing = sprite.flipX;
        Assert.Equal(2f, body.velocity.x);

        Watch(() =>
        {
            // The sprite's facing must not change on any frame before the jump.
            Assert.Equal(facing, sprite.flipX);
            return body.velocity.y == 10 ? "jump" : null;
        }, "jump");
        Frames(0.05f);
        // The frame after the jump, the velocity is (10, 10), carrying the boss toward the player.
        Assert.Equal(new Vector2(10, 10), body.velocity);
    }

    [Fact]
    public void TheGrasslandsKingMovesAtThePlayerAndFightsInThreePhases()
    {
        Player();
        var boss = Boss<GrasslandsServant>().Set("VoidSpirit", Prefab("VoidSpirit")).Set("VOIDBUBBLE", Prefab("VoidBubble"));
        var body = boss.GetComponent<Rigidbody2D>();
        gameData.bossTrigger = true;
        Frames(0.05f);
        // The boss starts at x 5 and moves at -5, toward a player on its left.
        Assert.Equal(-5f, body.velocity.x);
        // Out of the fight (the player died) it does not attack.
        gameData.bossTrigger = false;
        Frames(4.5f);
        Assert.Equal((0, 0, -5f), (Count("VoidSpirit(Clone)"), Count("VoidBubble(Clone)"), body.velocity.x));
        gameData.bossTrigger = true;
        // Starting far back means the first spirit can never count as a second one.
        int lastSpirit = -100;
        string Attack()
        {
            if (Count("VoidSpirit(Clone)") == 1)
            {
                // Two spirit sightings fewer than 25 frames (1.25 s) apart count as "spirits".
                bool second = Time.frameCount - lastSpirit < 25;
                lastSpirit = Time.frameCount;
                return second ? "spirits" : "spirit";
            }
            // A horizontal speed of exactly 10 is a cartwheel, and a vertical speed of 5 during it
            // makes it a jumping cartwheel.
            return Count("VoidBubble(Clone)") == 1 ? "bubble" : Math.Abs(body.velocity.x) != 10 ? null : body.velocity.y == 5 ? "jumping cartwheel" : "cartwheel";
        }

        Assert.Equal(new[] { "bubble", "cartwheel", "spirit" }, Watch(Attack, "bubble", "cartwheel", "spirit"));
        Strikes(boss, 10);
        // Ten strikes leave 20, so with one health per hit this boss starts at 30: 30, 20, 10,
        // then 0.
        Assert.Equal(20, Health(boss));
        Assert.Equal(new[] { "bubble", "cartwheel", "jumping cartwheel", "spirit" }, Watch(Attack, "bubble", "cartwheel", "jumping cartwheel", "spirit"));
        Strikes(boss, 10);
        Assert.Equal(10, Health(boss));
        Assert.Contains("spirits", Watch(Attack, "spirits"));

        Strikes(boss, 10);
        Assert.True(boss == null);
        Assert.True(spawn.activeSelf && gameData.hasBeatGrasslandsKing);
    }

    [Fact]
    public void TheLastDefenderFightsBetweenItsBordersAndEndsTheGame()
    {
        Room(33);
        Player(x: -5);
        var borders = new[] { Thing("BorderLeft", x: -10).transform, Thing("BorderRight", x: 10).transform };
        var boss = Boss<TheLastDefender>(0).Set("borderPos", borders).Set("jumpableGround", (LayerMask)(1 << Ground));
        boss.projectile = Prefab("Shield");
        gameData.bossTrigger = true;
        string Attack()
        {
            // On every frame the boss must stay between its borders at -10 and 10.
            Assert.InRange(boss.transform.position.x, -10, 10);
            return State(boss) switch
            {
                1 => boss.transform.position.y == 3 ? "high thrust" : "thrust",
                2 => Count("Shield(Clone)") == 3 ? "shield" : null,
                0 => null,
                _ => "bounce",
            };
        }

        Assert.Equal(new[] { "bounce", "thrust" }, Watch(Attack, "bounce", "thrust"));
        Strikes(boss, 10);
        // Ten strikes leave 30 and reset the state to 0, so the start is 40 with one health per
        // hit. The phases end at 30, 20 and 0.
        Assert.Equal((30, 0), (Health(boss), State(boss)));
        Assert.Equal(new[] { "bounce", "shield", "thrust" }, Watch(Attack, "bounce", "shield", "thrust"));
        Strikes(boss, 10);
        Assert.Equal(new[] { "bounce", "high thrust", "shield", "thrust" }, Watch(Attack, "bounce", "high thrust", "shield", "thrust"));

        Strikes(boss, 20);
        Assert.True(boss == null);
        // Scenes comes from Host. After the win the expected loaded scenes are Music and End.
        Assert.Equal("Music, End", Scenes());
        Assert.True(Cursor.visible && spawn.activeSelf && gameData.hasBeatLastDefender);
        Assert.Equal(("StartScreen", false), (gameData.lastSignificantGameArea, gameData.bossTrigger));
    }

    [Fact]
    public void BeatenBossesAreGoneAtStart()
    {
        Player();
        gameData.hasBeatProtectorOfTheForest = gameData.hasBeatGrasslandsKing = gameData.hasBeatLastDefender = true;
        // Each Boss call makes a new spawn, so the assert below checks only the last one.
        var bosses = new MonoBehaviour[]
        {
            Boss<ProtectorOfTheForest>().Set("jumpableGround", (LayerMask)(1 << Ground)),
            Boss<GrasslandsServant>(),
            Boss<TheLastDefender>().Set("borderPos", new[] { player.transform, player.transform }),
        };
        Frames(0.05f);
        Assert.All(bosses, boss => Assert.True(boss == null));
        Assert.True(spawn.activeSelf);
    }

    [Fact]
    public void TheBossTriggerClosesTheRoomAndShowsTheTitleOnceAndNotForABeatenBoss()
    {
        var title = Thing("Title").AddComponent<CanvasGroup>();
        title.alpha = 0;
        title.gameObject.AddComponent<FadeCanvas>().Set("canvas", title).Set("name", "BossName");
        // The boss is inactive here, so only the trigger and the fade run.
        Boss<ProtectorOfTheForest>().gameObject.SetActive(false);
        var trigger = Thing("BossFightTrigger");
        trigger.AddComponent<BossFightTrigger>().Set("spawn", spawn).Set("border", border).Set("boss", "ProtectorOfTheForest");
        spawn.SetActive(true);
        border.SetActive(true);
        Frames(0.05f);

        // A collider on an object created only with the name "Player" does not start the fight, so
        // spawn stays active.
        trigger.SendMessage("OnTriggerEnter2D", Thing("Player").AddComponent<BoxCollider2D>());
        Assert.True(spawn.activeSelf);
        var bossTrigger = Thing("Player", "BossTrigger").AddComponent<BoxCollider2D>();
        gameData.hasBeatProtectorOfTheForest = true;
        // A boss already beaten gives no fight either.
        trigger.SendMessage("OnTriggerEnter2D", bossTrigger);
        Assert.True(spawn.activeSelf);

        gameData.hasBeatProtectorOfTheForest = false;
        trigger.SendMessage("OnTriggerEnter2D", bossTrigger);
        Assert.False(spawn.activeSelf || border.activeSelf);
        Assert.True(gameData.bossTrigger);
        // The title fades up to 1 within 4.5 s. The stub clamps alpha to 0..1, so 1 is exact.
        Frames(4.5f);
        Assert.Equal(1, title.alpha);
        Frames(1.5f);
        Assert.Equal(0, title.alpha);

        // Spawn is switched back on, and a second entry must not close the room again, so the
        // fight starts only once.
        spawn.SetActive(true);
        trigger.SendMessage("OnTriggerEnter2D", bossTrigger);
        Assert.True(spawn.activeSelf);
    }
}
