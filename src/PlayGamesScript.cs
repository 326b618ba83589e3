/*
 * Initializes Google Play Games once and exposes static helpers for achievements and leaderboards.
 * A single instance is kept across scene loads, and later copies destroy themselves in Awake.
 * Start builds a default client configuration, activates the platform and authenticates the local
 * user. The static helpers report through Unity's Social API or the Play Games instance.
 */
using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/// <summary>
/// Identifiers passed to the achievement and leaderboard calls elsewhere in the game.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_all_time_high_scores = "YOUR_LEADERBOARD_ID";
    public const string achievement_100_grumpboxes = "YOUR_ACHIEVEMENT_ID_2";
    public const string achievement_first_game = "YOUR_ACHIEVEMENT_ID_1";
    
    
}


public class PlaygamesScript : MonoBehaviour {
    public static PlaygamesScript Instance { get; private set; }

    bool firstLoad = true;



    void Awake()
    {
        // The first instance becomes the shared one and survives level loads, such as the reload
        // when the game is reset. Any duplicate that arrives with a reloaded scene is destroyed.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }


    // Use this for initialization
    void Start () {

        if (firstLoad)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
       .Build();

            PlayGamesPlatform.InitializeInstance(config);
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();




            SignIn();
        }
    }

    void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            // firstLoad is cleared inside the authentication callback, whatever the result.
            firstLoad = false;

        });
    }

    static Action<bool> sa;
    static Action<bool> sb;
    static Action<bool> sc;

    public static void UnlockAchievement(string id)
    {
        // Reporting 100 percent progress unlocks the achievement outright.
        Social.ReportProgress(id, 100, (bool success) =>
        {

        });
    }

    public static void IncrementAchievement(string id, int stepsToIncrement)
    {
        // Adds steps to the achievement's current count instead of setting a percentage as
        // ReportProgress does.
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, (bool success) =>
        {

        });
    }

    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
        Debug.Log("ahcievements buttn clicked");
    }

    public static void AddScoreToLeaderboard(string leaderboardId, int scoreToAdd)
    {
        Social.ReportScore(scoreToAdd, leaderboardId, (bool success) =>
        {

        });
    }

    public static void ShowLeaderboardsUI()
    {
        Social.ShowLeaderboardUI();
        Debug.Log("leaderboard buttn clicked");
    }

    void OnApplicationQuit()
    {
        Destroy(this.gameObject);
    }
}
