/*
 * Holds game state as static auto-properties that every script reads and writes, and that persist
 * across scene loads. The initializers describe a fresh start: 0 coins, 5 lives, and all ability
 * and boss flags false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 Gamestate is stored in gameData object
which is accessible by all scripts
*/


public static class gameData
{
    public static int coins
    {
        get; set;
    } = 0;

    public static int lives
    {
        get; set;
    } = 5;

    public static string lastBorder
    {
        get; set;
    } = "Generic";

    public static Vector3 lastBorderPosition
    {
        get; set;
    } = new Vector3(0f, 0f, 0f);

    public static bool bossTrigger
    {
        get; set;
    } = false;

    public static bool hasLeftSpawn
    {
        get; set;
    } = false;



    public static bool isListen
    {
        get; set;
    } = false;

    public static bool doubleJump
    {
        get; set;
    } = false;

    public static bool dash
    {
        get; set;
    } = false;
    /// <summary>
    /// Set by an Inspect pickup in the Clouds area; Lock only destroys itself once this is true.
    /// </summary>
    public static bool hasKey
    {
        get; set;
    } = false;

    public static string lastSignificantGameArea
    {
        get; set;
    } = "StartScreen";
    public static string lastRoom
    {
        // Static initializers run in declaration order, so this starts as "StartScreen". It copies
        // the value once and does not follow later changes.
        get; set;
    } = lastSignificantGameArea;
    public static string prevRoom
    {
        get; set;
    } = "Null";
    public static bool hasBeatProtectorOfTheForest
    {
        get; set;
    } = false;

    public static bool hasBeatGrasslandsKing
    {
        get; set;
    } = false;

    public static bool hasBeatLastDefender
    {
        get; set;
    } = false;

    public static bool ShowControls
    {
        get; set;
    } = false;
    public static bool JustClickedBack
    {
        get; set;
    } = false;
    public static bool UnloadedOldScenes
    {
        get; set;
    } = false;
    public static bool isPaused
    {
        get; set;
    } = false;
}
