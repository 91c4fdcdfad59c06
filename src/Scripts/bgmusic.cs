/*
 * Picks background music by area. Each frame it maps the last room's name to an area and compares
 * that with the previous room. When the area changes and the room differs from the one that last
 * picked a song, it stops every playing AudioSource and starts the track matching the current
 * scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class bgmusic : MonoBehaviour
{
    private AudioSource[] allAudioSources;

    [SerializeField]
    private AudioSource mainMenuTheme;
    [SerializeField]
    private AudioSource Forest;
    [SerializeField]
    private AudioSource ProtectorOfTheForest;
    [SerializeField]
    private AudioSource Grasslands;
    [SerializeField]
    private AudioSource CloudRuins;
    [SerializeField]
    private AudioSource Caves;

    string area = "StartScreen";
    string lastChangeSongName = "Null";
    string prevRoomArea;

    void StopAllAudio() {
        // This stops every AudioSource found in the loaded scenes, not just the music tracks.
        allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource audioS in allAudioSources) {
            audioS.Stop();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        ChangeSong();
    }

    // Update is called once per frame
    void Update()
    {
        // "Protector" is tested before "Forest" because the boss room name contains both words.
        if (gameData.lastRoom.Contains("Protector")) {
            area = "Protector";
        }
        else if (gameData.lastRoom.Contains("Forest")) {
            area = "Forest";
        }
        else if (gameData.lastRoom.Contains("Grass")) {
            area = "Grass";
        }
        else if (gameData.lastRoom.Contains("Clouds")) {
            area = "Clouds";
        }
        else if (gameData.lastRoom.Contains("Caves")) {
            area = "Caves";
        }
        else {
            area = "StartScreen";
        }

        // A previous room containing "Protector" is reduced to that word. Otherwise the full room
        // name is kept, so "Forest 3" still contains the area "Forest" and no change happens.
        prevRoomArea = gameData.prevRoom.Contains("Protector") ? "Protector" : gameData.prevRoom;
        // Comparing with lastChangeSongName keeps the same room from restarting its song on later
        // frames.
        if (!prevRoomArea.Contains(area) && gameData.lastRoom != lastChangeSongName) {
            ChangeSong();
        }
    }

    void ChangeSong() {
        StopAllAudio();
        // Index 0 can be the Music scene itself, in which case the real scene is at index 1.
        string scene = SceneManager.GetSceneAt(0).name;
        if (scene == "Music") {
            scene = SceneManager.GetSceneAt(1).name;
        }

        lastChangeSongName = scene;
        
        if (scene == "StartScreen" || scene == "End") {
            Debug.Log("Playing New Song");
            mainMenuTheme.Play();
        }
        else if (scene.Contains("Forest 5 (ProtectorOfTheForest)")) {
            Debug.Log("Playing New Song");
            ProtectorOfTheForest.Play();
        }
        else if (scene.Contains("Forest")) {
            Debug.Log("Playing New Song");
            Forest.Play();
        }
        else if (scene.Contains("Grass")) {
            Debug.Log("Playing New Song");
            Grasslands.Play();
        }
        else if (scene.Contains("Clouds")) {
            Debug.Log("Playing New Song");
            CloudRuins.Play();
        }
        else if (scene.Contains("Caves")) {
            Debug.Log("Playing New Song");
            Caves.Play();
        }
    }
}
