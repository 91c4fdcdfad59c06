/*
 * Builds the Player with Host.Player(), drives it through held keys, tapped buttons and collision
 * or trigger messages sent by hand, and checks velocity, facing, the Animator "state" integer,
 * lives and the lives text. Timers are tested by stepping set durations with Frames and checking
 * just before and just after each limit. Lift() moves the player five units up, so a jump counts
 * as made in the air. The last test uses ItemCollector on an object of its own and builds no Host
 * player.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Host
{
    Rigidbody2D Body => player.GetComponent<Rigidbody2D>();
    int State => player.GetComponent<Animator>().GetInteger("state");

    void Lift() => player.transform.position = new Vector3(0, 5);

    [Fact]
    public void ArrowsRunAndFaceJumpLeavesTheGroundAndAMovingPlatformHoldsDown()
    {
        // A real room is loaded so the player's start-up can copy its name into lastRoom and write
        // the lives text.
        Room(1);
        Player();
        Frames(0.05f);
        Assert.Equal("Lives: 5", lives.text);
        Assert.Equal("Forest 1", gameData.lastRoom);

        Input.Hold(KeyCode.LeftArrow);
        Frames(0.1f);
        // Running left gives x speed -7, facing -1, a flipped sprite and state 1.
        Assert.Equal((-7f, -1, true, 1), (Body.velocity.x, movement.directionFacing, player.GetComponent<SpriteRenderer>().flipX, State));
        Input.Release(KeyCode.LeftArrow);
        Input.Hold(KeyCode.RightArrow);
        Frames(0.1f);
        Assert.Equal((7f, 1, false), (Body.velocity.x, movement.directionFacing, player.GetComponent<SpriteRenderer>().flipX));
        Input.Release(KeyCode.RightArrow);

        // Tap runs only one step, so the jump speed of 14 is read before gravity has slowed it
        // much; one more step gives state 2.
        Tap("Jump");
        Assert.Equal(14f, Body.velocity.y);
        Frames(0.05f);
        Assert.Equal(2, State);

        // The collision is built by hand from an object named "Moving Platform"; one step later
        // the y speed is expected to be -10.
        player.SendMessage("OnCollisionStay2D", new Collision2D(Thing("Moving Platform")));
        Frames(0.05f);
        Assert.Equal(-10f, Body.velocity.y);
    }

    [Fact]
    public void InTheAirOnlyTheDoubleJumpAbilityJumpsAndOnlyOnce()
    {
        Player();
        Frames(0.05f);
        // The lift comes after the first step, so start-up runs on the ground and the jump below
        // is made in the air.
        Lift();
        Tap("Jump");
        Assert.Equal(0f, Body.velocity.y);

        gameData.doubleJump = true;
        Tap("Jump");
        Assert.Equal(14f, Body.velocity.y);
        // Speed is zeroed so that a third jump would show; it stays 0, so only one air jump is
        // allowed.
        Body.velocity = new Vector2(0, 0);
        Tap("Jump");
        Assert.Equal(0f, Body.velocity.y);
    }

    [Fact]
    public void DashNeedsTheAbilityAndWaitsOneAndAHalfSeconds()
    {
        Player();
        // Holding right gives running speed 7; without the ability, Dash leaves it at 7.
        Input.Hold(KeyCode.RightArrow);
        Frames(0.05f);
        Tap("Dash");
        Assert.Equal(7f, Body.velocity.x);

        gameData.dash = true;
        Tap("Dash");
        Assert.Equal(15f, Body.velocity.x);
        Body.velocity = new Vector2(0, 0);
        Frames(0.05f);
        // This dash comes about 0.1 s after the last one and does nothing; about 1.6 s after it,
        // the next works.
        Tap("Dash");
        Assert.Equal(7f, Body.velocity.x);
        Frames(1.5f);
        Tap("Dash");
        Assert.Equal(15f, Body.velocity.x);
    }

    [Fact]
    public void AttackSetsItsStateAndHitboxAndWaitsForItsCooldown()
    {
        Player();
        var capsule = hitbox.GetComponent<CapsuleCollider2D>();
        Frames(0.05f);
        Tap("Fire1");
        // A Fire1 press sets attacking and pressedAttack, type "Norm" and state 4.
        Assert.True(movement.attacking && movement.pressedAttack);
        Assert.Equal(("Norm", 4), (movement.attackType, State));

        // Touching an enemy: one hit, then 0.5 s before the next
        hitbox.SendMessage("OnTriggerStay2D", Thing("Crawler", "Enemy").AddComponent<BoxCollider2D>());
        Frames(0.1f);
        // The hitbox moves 1.7 to the side of a player facing right.
        Assert.Equal(new Vector2(1.7f, 0), capsule.offset);
        Assert.False(movement.pressedAttack);
        // hasAttacked counts the hit, then drops back to 0 after 0.5 s.
        Assert.Equal(1, attack.hasAttacked);
        Frames(0.5f);
        Assert.Equal(0, attack.hasAttacked);

        // Pressed during the 1 s cooldown: nothing
        Tap("Fire1");
        Assert.False(movement.pressedAttack);
        // About 1.1 s have passed since the first press when the next one comes, so the cooldown
        // is over.
        Frames(0.4f);

        Input.Hold(KeyCode.DownArrow);
        Tap("Fire1");
        // Holding down turns the attack into "Down" with state 5 and moves the hitbox below the
        // player.
        Assert.Equal(("Down", 5), (movement.attackType, State));
        Frames(0.05f);
        Assert.Equal(new Vector2(0, -2), capsule.offset);
    }

    [Fact]
    public void AHitTakesALifeAndKnocksBackThenTheSameObjectWaitsTwoSeconds()
    {
        Player();
        Frames(0.05f);
        // One Collision2D is reused, so every later hit comes from the same crawler object.
        var crawler = new Collision2D(Thing("Crawler", "Enemy"));
        player.SendMessage("OnCollisionEnter2D", crawler);
        // A hit takes a life, updates the text and sets a knockback x speed of -5.
        Assert.Equal((4, "Lives: 4", -5f), (gameData.lives, lives.text, Body.velocity.x));

        Frames(1f);
        player.SendMessage("OnCollisionEnter2D", crawler);
        Assert.Equal(4, gameData.lives);
        // An object tagged "Coin" takes no life.
        player.SendMessage("OnCollisionEnter2D", new Collision2D(Thing("Coin", "Coin")));
        Assert.Equal(4, gameData.lives);
        // 1 s plus 1.1 s makes 2.1 s since the first hit, past the two seconds, so the same
        // crawler hurts again.
        Frames(1.1f);
        player.SendMessage("OnCollisionEnter2D", crawler);
        Assert.Equal(3, gameData.lives);
    }

    [Theory]
    [InlineData("StartScreen", "Music, Forest 1")]
    [InlineData("Forest", "Music, Forest 1")]
    [InlineData("Grasslands", "Music, Grasslands 21")]
    [InlineData("Clouds", "Music, Clouds 27")]
    [InlineData("Caves", "Music, Caves 33")]
    public void TheLastLifeLostDiesAndRespawnsAtTheAreasCheckpoint(string area, string scenes)
    {
        // The death happens in Caves 30, which stays loaded until the respawn.
        Room(30);
        Player();
        Frames(0.05f);
        gameData.lastSignificantGameArea = area;
        gameData.lives = 1;
        gameData.isListen = gameData.bossTrigger = true;
        // A "Projectile"-tagged trigger at one life is the last life lost.
        player.SendMessage("OnTriggerEnter2D", Thing("Apple", "Projectile").AddComponent<BoxCollider2D>());

        // The lives are refilled to 5 at once, and isListen and bossTrigger are cleared.
        Assert.Equal(5, gameData.lives);
        Assert.False(gameData.isListen || gameData.bossTrigger);
        Assert.True(deathSound.isPlaying && player.GetComponent<Animator>().GetBool("death"));
        Assert.Equal(RigidbodyType2D.Static, Body.bodyType);
        // 1.9 s after the hit the old room is still loaded; by 2.05 s the area's checkpoint room
        // has replaced it.
        Frames(1.9f);
        Assert.Equal("Music, Caves 30", Scenes());
        Frames(0.15f);
        Assert.Equal(scenes, Scenes());
    }

    [Fact]
    public void StandingStillFourSecondsGivesALifeAndMovingInBetweenNone()
    {
        Player();
        gameData.lives = 3;
        Frames(0.05f);
        // Moving for 0.1 s, then 4 s of standing still, gives no life yet.
        Input.Hold(KeyCode.RightArrow);
        Frames(0.1f);
        Input.Release(KeyCode.RightArrow);
        Frames(4f);
        Assert.Equal(3, gameData.lives);

        // After 8.1 s of standing still in total, exactly one life has been added, from 3 to 4.
        Frames(4.1f);
        Assert.Equal((4, "Lives: 4"), (gameData.lives, lives.text));
    }

    [Fact]
    public void ACoinIsCountedShownAndTakenAndOtherTriggersAreNot()
    {
        var coins = new GameObject("Coins").AddComponent<Text>();
        // The collector sits on an object named "Player" with its own sound; its start-up writes
        // "Coins: 0".
        var sound = Thing("Player").AddComponent<AudioSource>();
        var collector = sound.gameObject.AddComponent<ItemCollector>().Set("coinsText", coins).Set("collectionSoundEffect", sound);
        Frames(0.05f);
        Assert.Equal("Coins: 0", coins.text);

        var spike = Thing("Spike", "Obstacle");
        collector.gameObject.SendMessage("OnTriggerEnter2D", spike.AddComponent<BoxCollider2D>());
        var coin = Thing("Coin", "Coin");
        collector.gameObject.SendMessage("OnTriggerEnter2D", coin.AddComponent<BoxCollider2D>());
        Frames(0.05f);
        Assert.Equal((1, "Coins: 1", true), (gameData.coins, coins.text, sound.isPlaying));
        // Unity's == reports a destroyed object as null: the coin is removed, the "Obstacle" spike
        // is not.
        Assert.True(coin == null);
        Assert.False(spike == null);
    }
}
