/*
 * Checks the world objects: voice lines, inspected items, a lock, breakable walls, fading titles
 * and images, the camera, moving platforms, fall triggers, projectiles and rotation. Alpha reads a
 * sprite's alpha, and Fade adds a SpriteRenderer with the given alpha. Speaker builds a "Defender"
 * with VoiceLines and a child TextMesh, steps once, then sends a trigger entry whose collider sits
 * on that text object. Motion and fades build up over 0.05 s steps, so positions and alphas are
 * compared to three decimals after set durations. Unity's == reports destroyed objects as null,
 * and the tests use that to check removals.
 */
using UnityEngine;
using Xunit;

public class StageTests : Host
{
    static float Alpha(GameObject thing) => thing.GetComponent<SpriteRenderer>().color.a;

    static void Fade(GameObject thing, float alpha) => thing.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);

    static TextMesh Speaker(string area, out VoiceLines speaker)
    {
        var text = Thing("Text").AddComponent<TextMesh>();
        speaker = Thing("Defender").AddComponent<VoiceLines>().Set("Area", area);
        text.transform.SetParent(speaker.transform);
        Frames(0.05f);
        // The entry comes after one step, so the speaker's start-up has already run.
        speaker.gameObject.SendMessage("OnTriggerEnter2D", text.gameObject.AddComponent<BoxCollider2D>());
        return text;
    }

    [Fact]
    public void UpShowsTheForestLinesInTurnAndHidesThemAtTheEnd()
    {
        var text = Speaker("Forest", out _);
        // Entering sets isListen, so Up now moves through the lines.
        Assert.True(gameData.isListen);
        Tap(KeyCode.UpArrow);
        // The first Up shows the first line at full alpha.
        Assert.Equal(("Oh. Hello there, Wanderer. You must be new around these parts.", 1f), (text.text, text.color.a));
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.UpArrow);
        Tap(KeyCode.UpArrow);
        Assert.Equal("Go on. See for yourself", text.text);
        // The tap after the fourth line hides the text, but isListen stays true.
        Tap(KeyCode.UpArrow);
        Assert.Equal(0, text.color.a);
        Assert.True(gameData.isListen);

        // With doubleJump taken, the next Up shows a different line.
        gameData.doubleJump = true;
        Tap(KeyCode.UpArrow);
        Assert.Equal("Stealing what's in the fountain?\nShame on you.", text.text);
    }

    [Fact]
    public void TheCavesDialogueStartsTheFinalBoss()
    {
        var text = Speaker("Caves", out var speaker);
        // The spawn object is what the boss start is expected to switch off.
        speaker.spawn = Thing("Spawn0");
        Tap(KeyCode.UpArrow);
        Assert.Equal("I did not expect you to make it this far, Wanderer.", text.text);
        // The first tap and fifteen more, sixteen in all, reach the last line.
        for (int line = 1; line < 16; line++)
        {
            Tap(KeyCode.UpArrow);
        }
        Assert.Equal("Draw your sword, Wanderer.", text.text);
        // bossTrigger stays false until the tap after the last line.
        Assert.False(gameData.bossTrigger);
        Tap(KeyCode.UpArrow);
        Frames(0.05f);
        // speaker compares equal to null once destroyed, but its spawn field can still be read
        // from the C# object.
        Assert.True(gameData.bossTrigger && speaker == null);
        Assert.False(speaker.spawn.activeSelf);
    }

    [Theory]
    [InlineData("Forest")]
    [InlineData("Grasslands")]
    [InlineData("Clouds")]
    public void InspectingAnItemFadesItInAndUpTakesItForItsAbility(string area)
    {
        var text = Thing("InspectText");
        var item = Thing("Inspect");
        Fade(item, 0.5f);
        item.AddComponent<FadeOutObject>().Set("text", text).Set("area", area);
        var sign = Thing("Sign");
        Fade(sign, 0);
        sign.AddComponent<FadeOutObject>();
        Frames(0.25f);
        // With no player near, the item fades at 1 per second: 0.5 − 0.25 s = 0.25.
        Assert.Equal(0.25f, Alpha(item), 3);

        item.SendMessage("OnTriggerEnter2D", Thing("Player").AddComponent<BoxCollider2D>());
        Frames(0.5f);
        // With the player inside, it fades back in at the same rate: 0.25 + 0.5 s = 0.75.
        Assert.Equal(0.75f, Alpha(item), 3);
        // The sign's alpha is not held at 0 and is expected to go below it.
        Assert.True(Alpha(sign) < 0);
        gameData.isListen = true;
        Frames(0.5f);
        // With isListen set, the sign rises to 0.45 within 0.5 s.
        Assert.Equal(0.45f, Alpha(sign), 3);

        Tap(KeyCode.UpArrow);
        Assert.True(item == null && text == null);
        // Only the area's ability is granted: Forest gives doubleJump, Grasslands dash and Clouds
        // hasKey.
        Assert.Equal(new[] { area == "Forest", area == "Grasslands", area == "Clouds" }, new[] { gameData.doubleJump, gameData.dash, gameData.hasKey });
    }

    [Fact]
    public void ALockedDoorOpensOnlyWithTheKey()
    {
        var door = Thing("Lock");
        door.AddComponent<Lock>();
        var player = Thing("Player").AddComponent<BoxCollider2D>();
        door.SendMessage("OnTriggerEnter2D", player);
        Frames(0.05f);
        // Without the key, the lock is still there a step after the player touches it.
        Assert.False(door == null);
        gameData.hasKey = true;
        door.SendMessage("OnTriggerEnter2D", player);
        Frames(0.05f);
        Assert.True(door == null);
    }

    [Fact]
    public void AWallShakesAtEachHitAndBreaksAndACaveWallNeedsTheKey()
    {
        Player();
        // Both walls start at x 2: the plain wall takes two hits and the "CaveWall" takes one.
        var wall = Thing("Wall", "BreakableWall", 2, 1);
        wall.AddComponent<BreakableWall>().Set("health", 2);
        var caveWall = Thing("CaveWall", "BreakableWall", 2, 1);
        caveWall.AddComponent<BreakableWall>().Set("health", 1);
        Frames(0.05f);

        // Strike waits out the attack cooldown before each blow, so every hit counts.
        Strike(caveWall);
        Strike(wall);
        Assert.Equal(2.2f, wall.transform.position.x, 3);
        // The cave wall does not move without the key, while the plain wall shakes to x 2.2 and is
        // back at 2 after 0.15 s.
        Assert.Equal(2f, caveWall.transform.position.x);
        Frames(0.15f);
        Assert.Equal(2f, wall.transform.position.x, 3);
        Strike(wall);
        Frames(0.05f);
        Assert.True(wall == null);
        Assert.False(caveWall == null);

        gameData.hasKey = true;
        // With the key, the cave wall breaks on its single point of health.
        Strike(caveWall);
        Frames(0.05f);
        Assert.True(caveWall == null);
    }

    [Fact]
    public void TitlesAndNoticesFadeOnTheirCues()
    {
        CanvasGroup Canvas(string name, float alpha)
        {
            var group = Thing(name).AddComponent<CanvasGroup>();
            group.alpha = alpha;
            // Each FadeCanvas is given its group and its own object's name, and the name selects
            // the cue it follows.
            group.gameObject.AddComponent<FadeCanvas>().Set("canvas", group).Set("name", name);
            return group;
        }
        var area = Canvas("AreaForest", 0);
        var controls = Canvas("Controls", 1);
        var dash = Canvas("Dash", 0);
        var defender = Canvas("TheLastDefender", 1);
        var image = Thing("ControlsImage");
        Fade(image, 0);
        image.AddComponent<FadeImage>();

        Frames(1.1f);
        // After 1.1 s the area title and TheLastDefender are shown, Controls has faded out, and
        // Dash waits for its ability.
        Assert.Equal((1f, 0f, 0f, 1f), (area.alpha, controls.alpha, dash.alpha, defender.alpha));
        gameData.dash = true;
        Frames(1.1f);
        Assert.Equal((1f, 1f, 1f), (area.alpha, dash.alpha, defender.alpha));
        // 4.5 s later the three notices have faded back to 0.
        Frames(4.5f);
        Assert.Equal((0f, 0f, 0f), (area.alpha, dash.alpha, defender.alpha));

        gameData.ShowControls = true;
        controls.GetComponent<FadeCanvas>().showUI();
        Frames(6f);
        Assert.Equal(1f, controls.alpha);
        // The image alpha may pass 1 while shown and drop below 0 once ShowControls is cleared.
        Assert.True(Alpha(image) >= 1);
        gameData.ShowControls = false;
        Frames(1.1f);
        Assert.True(Alpha(image) < 0);
    }

    [Fact]
    public void TheCameraFollowsThePlayerWithinTheBarriersAndLooksDownWhenAsked()
    {
        Player();
        var left = Thing("BarrierLeft", x: -50, y: 30).transform;
        var camera = Thing("Main Camera", x: 0, y: 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().Set("player", player.transform).Set("barrierLeft", left).Set("barrierRight", Thing("BarrierRight", x: 50, y: 30).transform);
        // View width for a 16:9 view of half-height 5: 16 / 9 × 5 × 2 ≈ 17.78.
        float width = 16f / 9f * 5 * 2;
        void At(float x, float y, float cameraX, float cameraY)
        {
            player.transform.position = new Vector3(x, y);
            Frames(0.05f);
            Assert.Equal(cameraX, camera.transform.position.x, 3);
            Assert.Equal(cameraY, camera.transform.position.y, 3);
        }

        At(3, 0.5f, 3, 3);
        // Near the left barrier the camera stops at -50 + 8.89 ≈ -41.11, so the view never passes
        // the barrier.
        At(-45, 0.5f, -50 + width / 2, 3);
        At(45, 0.5f, 50 - width / 2, 3);
        // A lower left barrier at y 6 lowers the camera to y 1.
        left.position = new Vector3(-50, 6);
        At(0, 0.5f, 0, 1);
        left.position = new Vector3(-50, 30);

        Input.Hold(KeyCode.DownArrow);
        // On the first step the camera is still at 3; after holding down for 2.5 s it has moved
        // lower, to between 1.5 and 2.5.
        At(0, 0.5f, 0, 3);
        Frames(2.5f);
        Assert.InRange(camera.transform.position.y, 1.5f, 2.5f);
        Input.Release(KeyCode.DownArrow);
        // Letting go sends the camera back to y 3 within a step.
        Frames(0.05f);
        At(0, 0.5f, 0, 3);
    }

    [Fact]
    public void APlatformGoesBetweenItsWaypointsAndCarriesThePlayer()
    {
        var platform = Thing("Moving Platform");
        platform.AddComponent<SpriteRenderer>();
        // Two waypoints at x 0 and 4, so the platform runs along a 4-unit path.
        platform.AddComponent<WaypointFollower>().Set("waypoints", new[] { Thing("Waypoint"), Thing("Waypoint", x: 4) });
        platform.AddComponent<stickyPlatform>();
        var rider = Thing("Player", y: 1);
        platform.SendMessage("OnTriggerEnter2D", rider.AddComponent<BoxCollider2D>());

        Frames(1f);
        // After 1 s the platform is at x 2, a speed of 2 per second; the rider moved by the same
        // amount with y unchanged, and flipX is set on the way to x 4.
        Assert.Equal(2f, platform.transform.position.x, 3);
        Assert.Equal(2f, rider.transform.position.x, 3);
        Assert.Equal(1f, rider.transform.position.y);
        Assert.True(platform.GetComponent<SpriteRenderer>().flipX);
        platform.SendMessage("OnTriggerExit2D", rider.GetComponent<BoxCollider2D>());
        // After the exit the rider stays at 2, while the platform reaches 4 after 1 s and comes
        // back 0.5 s × 2 = 1 unit to 3 with flipX cleared.
        Frames(1.5f);
        Assert.Equal(2f, rider.transform.position.x, 3);
        Assert.Equal(3f, platform.transform.position.x, 3);
        Assert.False(platform.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void FallTriggersPutOnlyThePlayerBackAtTheirOwnPlaces()
    {
        Player();
        var crate = Thing("Crate", x: 5).AddComponent<BoxCollider2D>();
        var places = new[] { (-3.91f, 20f), (19.5f, 20f), (13.38f, 2.5f), (1.7f, 36.15f), (74f, 41.06f), (-10f, 0f), (15.84f, 0f), (75.11f, 1.16f) };
        for (int i = 0; i < places.Length; i++)
        {
            // Triggers FallTrigger1 to FallTrigger8 are made one at a time, and each name selects
            // its own place in the table.
            var trigger = Thing("FallTrigger" + (i + 1));
            trigger.AddComponent<FallTrigger>();
            Frames(0.05f);
            // The crate's collider is sent too, but only the player is moved; the crate stays at
            // (5, 0).
            trigger.SendMessage("OnTriggerEnter2D", crate);
            trigger.SendMessage("OnTriggerEnter2D", player.GetComponent<BoxCollider2D>());
            Assert.Equal(new Vector3(places[i].Item1, places[i].Item2), player.transform.position);
        }
        Assert.Equal(new Vector3(5, 0), crate.transform.position);
    }

    [Fact]
    public void ApplesGoWhenHitOrAfterTenSecondsAndShieldsOnAnyOtherCollision()
    {
        Player();
        var apple = Thing("Apple", "Projectile", 1);
        apple.AddComponent<AppleDestroy>();
        var struck = Thing("Apple", "Projectile", 1);
        struck.AddComponent<AppleDestroy>();
        Frames(0.05f);
        Strike(struck);
        Frames(0.05f);
        Assert.True(struck == null);
        // The untouched apple has lived 0.05 + 1 + 0.05 + 0.05 + 8.8 = 9.95 s and is still there;
        // at 10.15 s it is gone.
        Frames(8.8f);
        Assert.False(apple == null);
        Frames(0.2f);
        Assert.True(apple == null);

        var shield = Thing("Shield(Clone)");
        shield.AddComponent<ShieldDestroy>();
        // Colliding with another shield clone leaves the shield in place; a "Tilemap" collision
        // destroys it.
        shield.SendMessage("OnCollisionEnter2D", new Collision2D(Thing("Shield(Clone)")));
        Frames(0.05f);
        Assert.False(shield == null);
        shield.SendMessage("OnCollisionEnter2D", new Collision2D(Thing("Tilemap")));
        Frames(0.05f);
        Assert.True(shield == null);
    }

    [Fact]
    public void ASpriteTurnsBySpeedTimesAFullTurnASecond()
    {
        var star = Thing("Star");
        star.AddComponent<Rotate>().Set("speed", 0.25f);
        Frames(1f);
        // A speed of 0.25 turns the star 0.25 × 360 = 90 degrees in 1 s.
        Assert.Equal(90f, star.transform.eulerAngles.z, 3);
    }
}
