/*
 * Tests each enemy script through Host's builders and the stub frame step. Each test places a
 * player and one or more enemies, runs a few frames and checks the health the enemy starts with,
 * its velocity, its sound, projectiles and what the player's attack does to it.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Host
{
    static Rigidbody2D Body(Component enemy) => enemy.GetComponent<Rigidbody2D>();

    [Theory]
    [InlineData("Crawler", 2f)]
    [InlineData("Sprinter", 4f)]
    [InlineData("CloudRunner", 4f)]
    public void WalkersWalkAtTheirSpeedAndTurnWhereTheFloorEnds(string type, float speed)
    {
        Player(x: 100);
        Floor(10, 4);
        var enemy = Enemy(type, 10);
        Frames(0.1f);
        Assert.Equal(3, Health(enemy));
        // The walker moves right at its own speed from the start.
        Assert.Equal(speed, Body(enemy).velocity.x);
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);

        // Moved to x 11.5, past where the floor made by Floor(10, 4) ends for this test, the
        // walker reverses on the next frames.
        enemy.transform.position = new Vector3(11.5f, 0.5f);
        Frames(0.1f);
        Assert.Equal(-speed, Body(enemy).velocity.x);
    }

    [Theory]
    [InlineData("Thrower", 4)]
    [InlineData("VoidBlob", 2)]
    public void ThrowersAndBlobsFireUnderEnemiesNearThePlayer(string type, int health)
    {
        Player(x: 13);
        // The player is 3 units to the right of the enemy, near enough for it to fire.
        var enemy = Enemy(type, 10, projectile: Prefab("Ball"));
        Frames(0.1f);
        Assert.Equal(health, Health(enemy));
        Frames(0.2f);
        // The fired copy of the Ball prefab is parented to the object named "Enemies".
        Assert.Equal("Enemies", GameObject.Find("Ball(Clone)").transform.parent.name);
    }

    [Fact]
    public void JumpersJumpAndSpittersAttackNearThePlayer()
    {
        Player(x: 13);
        var jumper = Enemy("Jumper", 10);
        var spitter = Enemy("VoidSpitter", 11.5f);
        Frames(0.05f);
        Assert.Equal((2, 3), (Health(jumper), Health(spitter)));
        // The jumper's first jump has an upward speed of 8.
        Assert.Equal(8f, Body(jumper).velocity.y);
        Assert.True(spitter.GetComponent<Animator>().GetBool("attacking"));
    }

    [Fact]
    public void BubblesAndCloudsDriftTowardThePlayer()
    {
        Player(x: 13);
        var bubble = Enemy("VoidBubble", 10, 5);
        var cloud = Enemy("Cloud", 10, 3);
        Frames(0.05f);
        Assert.Equal((2, 1), (Health(bubble), Health(cloud)));
        foreach (var enemy in new[] { bubble, cloud })
        {
            // After one frame both drifters have moved a little right, toward the player at x 13,
            // and a little down.
            Assert.InRange(enemy.transform.position.x, 10.01f, 10.1f);
            Assert.InRange(enemy.transform.position.y, 1f, enemy == bubble ? 4.99f : 2.99f);
        }

        // A wall between the cloud and the player on its right: it only sinks.
        var wall = Thing("Wall", x: 11.1f, y: 3);
        wall.layer = Ground;
        wall.AddComponent<BoxCollider2D>();
        var before = cloud.transform.position;
        Frames(0.05f);
        // The wall at x 11.1 blocks the cloud's way right, so its x stays the same and only its
        // height falls.
        Assert.Equal(before.x, cloud.transform.position.x);
        Assert.True(cloud.transform.position.y < before.y);
    }

    [Fact]
    public void TheAttackingPlayersHitCostsOneHealthKnocksBackAndDestroysAtZero()
    {
        Player();
        var crawler = Enemy("Crawler", 2);
        Frames(0.05f);

        // Not attacking, or not the AttackHitbox: nothing
        Frames(1f);
        crawler.gameObject.SendMessage("OnTriggerStay2D", hitbox.GetComponent<CapsuleCollider2D>());
        Tap("Fire1");
        // Fire1 is tapped, but the collider is the player's body and not the hitbox, so health
        // stays 3.
        crawler.gameObject.SendMessage("OnTriggerStay2D", player.GetComponent<BoxCollider2D>());
        Assert.Equal(3, Health(crawler));

        Strike(crawler.gameObject);
        crawler.gameObject.SendMessage("OnTriggerStay2D", hitbox.GetComponent<CapsuleCollider2D>());
        Assert.Equal(2, Health(crawler));
        // A hit knocks the crawler back at 5 to the right.
        Assert.Equal(5f, Body(crawler).velocity.x);

        Input.Hold(KeyCode.DownArrow);
        Strike(crawler.gameObject);
        Assert.Equal(1, Health(crawler));
        // With DownArrow held, the hit bounces the player up at 10.
        Assert.Equal(10f, Body(player.transform).velocity.y);
        Input.Release(KeyCode.DownArrow);

        Strike(crawler.gameObject);
        // Destroy takes effect only at the end of a frame, so a frame runs before the null check.
        Frames(0.05f);
        Assert.True(crawler == null);
    }

    [Fact]
    public void ACloudSplitsIntoTwoWhenDestroyed()
    {
        Player();
        var cloud = Enemy("Cloud", 2, 3, Prefab("SmallCloud"));
        Frames(0.05f);
        Strike(cloud.gameObject);
        Frames(0.05f);
        Assert.True(cloud == null);
        Assert.Equal("Enemies", GameObject.Find("SmallCloud(Clone)").transform.parent.name);
        // A destroyed cloud leaves exactly two small clouds, both under "Enemies".
        Assert.Equal(2, Count("SmallCloud(Clone)"));
    }
}
