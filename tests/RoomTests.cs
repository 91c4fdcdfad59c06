/*
 * Checks room changes: NextRoom doors, where PlayerSpawn places the player, which bgmusic song
 * plays in each room, and the older playerLife restart. Room() leaves Music at scene index 0, so
 * index 1 is always the current room. Each theory row gives a room build index, a door or border
 * name and the scenes, positions or area expected after that door.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoomTests : Host
{
    [Theory]
    [InlineData(1, "Border2", "Music, Forest 6", "StartScreen")]
    [InlineData(6, "Spawn0", "Music, Forest 1", "StartScreen")]
    [InlineData(6, "Border0", "Music, Forest 11", "Forest")]
    [InlineData(11, "Span0", "Music, Forest 6", "StartScreen")]
    [InlineData(32, "Border0", "Music, Caves 33", "Caves")]
    public void ADoorLeadsToTheRoomItsTableNamesOnceTheSpawnIsLeft(int room, string door, string scenes, string area)
    {
        Room(room);
        // Only the collider is passed to the door; the door reacts to the message, not to real
        // physics.
        var player = Thing("Player").AddComponent<BoxCollider2D>();
        var spawnTrigger = Thing("Spawn1").AddComponent<NextRoom>();
        var doorway = Thing(door, x: 30, y: 2);
        doorway.AddComponent<NextRoom>();
        Frames(0.05f);
        // The door is entered before "Spawn1" was left, so the room must stay the same and
        // lastBorder must stay "Generic".
        doorway.SendMessage("OnTriggerEnter2D", player);
        Frames(0.05f);
        Assert.Equal("Music, " + SceneManager.GetSceneAt(1).name, Scenes());
        Assert.Equal("Generic", gameData.lastBorder);

        // Leaving the spawn trigger arms the door, so the same entry now changes rooms.
        spawnTrigger.gameObject.SendMessage("OnTriggerExit2D", player);
        doorway.SendMessage("OnTriggerEnter2D", player);
        Frames(0.05f);
        Assert.Equal(scenes, Scenes());
        // The door's name and position (30, 2) are stored, along with the area of the new room.
        Assert.Equal((door, new Vector3(30, 2), area), (gameData.lastBorder, gameData.lastBorderPosition, gameData.lastSignificantGameArea));
    }

    [Theory]
    [InlineData(6, "Border2", "Forest 1", 10, 1, false)]
    [InlineData(6, "Span0", "Forest 11", 20, 1, false)]
    [InlineData(1, "Spawn0", "Forest 3", 21, 1, false)]
    [InlineData(1, "Spawn0", "Forest 6", 20, 4, true)]
    [InlineData(12, "Border1", "Grasslands 13", 11, 1, false)]
    [InlineData(13, "Spawn0", "Grasslands 12", 20, 1, false)]
    public void ThePlayerStandsWhereTheDoorTakenLeads(int room, string door, string lastRoom, float x, float y, bool leftSpawn)
    {
        Room(room);
        gameData.lastBorder = door;
        gameData.lastRoom = lastRoom;
        // Six places at y 1: i from 0 to 2 gives x 10, 11 and 12, and i from 3 to 5 gives x 20, 21
        // and 22 (for example i = 4 gives 10 + 1 + 10 = 21); the first three are spawner
        // locations, the last three border locations.
        var places = Enumerable.Range(0, 6).Select(i => Thing("Place", x: 10 + i % 3 + (i / 3) * 10, y: 1).transform).ToArray();
        var player = Thing("Player");
        player.AddComponent<PlayerSpawn>().Set("spawnerLocation", places.Take(3).ToArray()).Set("borderLocation", places.Skip(3).ToArray());
        Frames(0.05f);
        // For example, Spawn0 from Forest 3 into room 1 expects x 21, the second border location.
        Assert.Equal(new Vector3(x, y), player.transform.position);
        Assert.Equal(leftSpawn, gameData.hasLeftSpawn);
    }

    [Fact]
    public void EachAreaPlaysItsOwnSongAndStopsTheOthers()
    {
        // Each song field gets its own AudioSource, and the dictionary keeps the names so
        // Playing() can list the songs that are playing.
        var music = Thing("Music").AddComponent<bgmusic>();
        var songs = new Dictionary<string, AudioSource>();
        foreach (var name in new[] { "mainMenuTheme", "Forest", "ProtectorOfTheForest", "Grasslands", "CloudRuins", "Caves" })
        {
            music.Set(name, songs[name] = music.gameObject.AddComponent<AudioSource>());
        }
        // A sound playing before start-up is expected to be stopped too, not only the other songs.
        var coinSound = Thing("Coin").AddComponent<AudioSource>();
        coinSound.Play();
        string Playing() => string.Join(", ", songs.Where(s => s.Value.isPlaying).Select(s => s.Key));

        Frames(0.05f);
        Assert.Equal("mainMenuTheme", Playing());
        Assert.False(coinSound.isPlaying);

        Room(5);
        gameData.prevRoom = "Forest 4";
        // A lastRoom naming the boss fight selects that boss song.
        gameData.lastRoom = "Forest 5 (ProtectorOfTheForest)";
        Frames(0.05f);
        Assert.Equal("ProtectorOfTheForest", Playing());

        // Swaps the room at index 1 and steps once, then moves lastRoom into prevRoom, names the
        // new scene and steps again before reading the songs.
        string Enter(int buildIndex)
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1), UnloadSceneOptions.None);
            SceneManager.LoadScene(buildIndex, LoadSceneMode.Additive);
            Frames(0.05f);
            gameData.prevRoom = gameData.lastRoom;
            gameData.lastRoom = SceneManager.GetSceneAt(1).name;
            Frames(0.05f);
            return Playing();
        }
        Assert.Equal("Forest", Enter(3));
        Assert.Equal("ProtectorOfTheForest", Enter(5));
        Assert.Equal("CloudRuins", Enter(24));
    }

    [Fact]
    public void TheOldLevelRestartDiesAndLoadsTheActiveSceneAgain()
    {
        // A single-mode load makes Forest 3 the active scene, with Music loaded after it.
        SceneManager.LoadScene("Forest 3");
        SceneManager.LoadScene(34, LoadSceneMode.Additive);
        var player = Thing("Player");
        player.AddComponent<Rigidbody2D>();
        var sound = player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        player.AddComponent<playerLife>().Set("deathSoundEffect", sound);
        Frames(0.05f);
        Assert.Equal("Forest 3, Music", Scenes());

        player.SendMessage("Die");
        Assert.True(sound.isPlaying && player.GetComponent<Animator>().GetBool("death"));
        Assert.Equal(RigidbodyType2D.Static, player.GetComponent<Rigidbody2D>().bodyType);
        // RestartLevel reloads the active scene without additive mode, so Music is dropped.
        player.SendMessage("RestartLevel");
        Frames(0.05f);
        Assert.Equal("Forest 3", Scenes());
    }
}
