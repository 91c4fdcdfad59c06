// Plays Unity's part for a short run: builds the objects that the scenes would hold, steps the frames and
// presses the keys, then prints what each step gave.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static void Frames(float seconds)
{
    // The count is rounded, so seconds become whole 0.02 s steps: 0.1 gives 5 frames and 1.1 gives
    // 55. Comparing the float quotient directly could lose a frame to rounding error.
    for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
    {
        Engine.Step(0.02f);
    }
}

static void Tap(string button)
{
    // The button is held for exactly one frame and then let go, so a press check made in that
    // frame sees it once.
    Input.Hold(button);
    Frames(0.02f);
    Input.Release(button);
}

// Lists the names of the loaded scenes in load order, so each printout shows which scenes a step
// left loaded.
static string Scenes() => string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

// Each call makes a new GameObject that holds only the given component.
static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

// Scene 0: the start screen
var startMenu = Add<StartMenu>("Main Menu");
// MainMenu goes on the same object as StartMenu, so both run on that object's frames.
startMenu.gameObject.AddComponent<MainMenu>();
// One step gives the new components their first frame before the state is printed.
Frames(0.02f);
Console.WriteLine($"Start screen: scenes {Scenes()}; cursor shown: {Cursor.visible}");

// Scene 34: the music
var songNames = new[] { "mainMenuTheme", "Forest", "ProtectorOfTheForest", "Grasslands", "CloudRuins", "Caves" };
var music = Add<bgmusic>("Music");
// Each song gets its own AudioSource on the one music object, so Playing can tell songs apart by
// their source.
var songs = songNames.ToDictionary(n => n, n => music.gameObject.AddComponent<AudioSource>());
foreach (var song in songs)
{
    music.Set(song.Key, song.Value);
}
string Playing() => string.Join(", ", songs.Where(s => s.Value.isPlaying).Select(s => s.Key));
Frames(0.02f);
Console.WriteLine($"Music: playing {Playing()}");

// The scene change takes effect only at the end of the next frame, because SceneManager queues its
// loads until then.
startMenu.startGame();
Frames(0.02f);
Console.WriteLine($"New Game: scenes {Scenes()}; lives {gameData.lives}, area {gameData.lastSignificantGameArea}");

// Scene 1: the first room
const int groundLayer = 8;
// The ground is on layer 8, and the mask given to PlayerMovement below is 1 << 8 = 256, so ground
// checks can find this collider.
var ground = new GameObject("Tilemap") { layer = groundLayer };
ground.AddComponent<BoxCollider2D>().size = new Vector2(60, 2);
ground.transform.position = new Vector3(0, -1);
var barrierLeft = new GameObject("BarrierLeft").transform;
barrierLeft.position = new Vector3(-30, 20);
var barrierRight = new GameObject("BarrierRight").transform;
barrierRight.position = new Vector3(30, 20);

var player = new GameObject("Player");
player.transform.position = new Vector3(0, 0.5f);
var body = player.AddComponent<Rigidbody2D>();
player.AddComponent<BoxCollider2D>();
player.AddComponent<SpriteRenderer>();
var animator = player.AddComponent<Animator>();
var lives = Add<Text>("Lives");
var coins = Add<Text>("Coins");
var movement = player.AddComponent<PlayerMovement>()
    .Set("jumpableGround", (LayerMask)(1 << groundLayer))
    .Set("jumpSoundEffect", player.AddComponent<AudioSource>())
    .Set("deathSoundEffect", player.AddComponent<AudioSource>())
    .Set("livesText", lives);
player.AddComponent<ItemCollector>().Set("coinsText", coins).Set("collectionSoundEffect", player.AddComponent<AudioSource>());
var hitbox = new GameObject("AttackHitbox");
// The attack hitbox is a child of the player's transform.
hitbox.transform.SetParent(player.transform);
var hitboxCollider = hitbox.AddComponent<CapsuleCollider2D>();
var attack = hitbox.AddComponent<Attack>();

var camera = new GameObject("Main Camera");
camera.AddComponent<Camera>();
camera.AddComponent<CameraController>().Set("player", player.transform).Set("barrierLeft", barrierLeft).Set("barrierRight", barrierRight);

var coin = new GameObject("Coin") { tag = "Coin" };
var coinCollider = coin.AddComponent<BoxCollider2D>();
coin.transform.position = new Vector3(6, 0.5f);

var enemies = new GameObject("Enemies");
var crawler = new GameObject("Crawler") { tag = "Enemy" };
crawler.transform.SetParent(enemies.transform);
crawler.transform.position = new Vector3(3, 0.5f);
crawler.AddComponent<Rigidbody2D>();
var crawlerCollider = crawler.AddComponent<BoxCollider2D>();
crawler.AddComponent<SpriteRenderer>();
crawler.AddComponent<Animator>();
var crawlerMovement = crawler.AddComponent<EnemyMovement>().Set("EnemyType", "Crawler").Set("distanceFromEdge", 1f);

var pauseMenu = new GameObject("PauseMenu");
// The pause menu starts hidden so the Escape presses below can show it and then hide it again.
pauseMenu.SetActive(false);
Add<PauseMenu>("Canvas").pauseMenuUI = pauseMenu;

Frames(0.1f);
Console.WriteLine($"Forest 1: {lives.text}, {coins.text}; playing {Playing()}; room {gameData.lastRoom}; camera at {camera.transform.position}");

Input.Hold(KeyCode.RightArrow);
Frames(0.1f);
Console.WriteLine($"Walk right: velocity {body.velocity}, facing {movement.directionFacing}, animator state {animator.GetInteger("state")}");
Input.Release(KeyCode.RightArrow);

Tap("Jump");
Console.WriteLine($"Jump: velocity {body.velocity}");
// The physics stub never changes velocity itself, so the jump velocity is cleared here before the
// next frames run.
body.velocity = new Vector2(0, 0);
Frames(0.1f);

// The crawler's health is a [SerializeField] that its Start sets by type.
object Health() => typeof(EnemyMovement).GetField("health", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(crawlerMovement);
Console.WriteLine($"Crawler: health {Health()}, velocity {crawler.GetComponent<Rigidbody2D>().velocity}");
int swings = 0;
// The loop ends when the crawler is destroyed, which makes the reference compare equal to null, or
// after 10 swings, whichever comes first.
while (crawler != null && swings < 10)
{
    Tap("Fire1");
    // No contacts are computed, so each side gets the trigger message by hand, both the crawler
    // and the hitbox.
    crawler.SendMessage("OnTriggerStay2D", hitboxCollider);
    hitbox.SendMessage("OnTriggerStay2D", crawlerCollider);
    swings++;
    Console.WriteLine($"Attack {swings}: hitbox offset {hitboxCollider.offset}, crawler health {Health()}, knocked back to {crawler.GetComponent<Rigidbody2D>().velocity}");
    // About 55 frames pass between swings before the next attack.
    Frames(1.1f);
}
Console.WriteLine($"Crawler gone after {swings} attacks: {crawler == null}");

// The pickup is sent as a trigger message from the coin's collider, since no overlap is detected
// on its own.
player.SendMessage("OnTriggerEnter2D", coinCollider);
Frames(0.02f);
Console.WriteLine($"Coin picked up: {coins.text}, coin gone: {coin == null}");

// The key's name is used as the button string, and a second tap below turns the pause back off.
Tap(KeyCode.Escape.ToString());
Console.WriteLine($"Escape: paused {gameData.isPaused}, time scale {Time.timeScale}, menu shown {pauseMenu.activeSelf}");
Tap(KeyCode.Escape.ToString());
Console.WriteLine($"Escape: paused {gameData.isPaused}, time scale {Time.timeScale}, menu shown {pauseMenu.activeSelf}");

startMenu.Quit();
Console.WriteLine($"Save and quit: quitting {Application.isQuitting}; saved lives {PlayerPrefs.GetInt("lives")}, area {PlayerPrefs.GetString("lastSignificantGameArea")}, room {PlayerPrefs.GetString("lastRoom")} in {PlayerPrefs.path}");
