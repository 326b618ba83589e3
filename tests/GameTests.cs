/*
 * Runs the game end to end through Program.Execute and checks the one-line screen, the printed
 * output and the Social, PlayerPrefs and ad state it leaves. Everything the engine keeps is
 * static, so the constructor clears it before each test: it empties play, deletes the prefs file,
 * resets the Play Games instance, social records and ad result, captures the console and starts
 * scene 0. Play, Drop and GameOver bundle the command sequences that most tests begin with.
 * Engine.time is not reset, so tests compare times only within one test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the program joins it: the host's scene builders, scene 0, then typed commands.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        File.Delete("PlayerPrefs.txt");
        // Destroy removes at once here, kept objects included; timers left from an earlier test
        // stay listed but are dropped when due because their owners are out of play.
        foreach (GameObject go in Engine.inPlay.ToList())
        {
            UnityEngine.Object.Destroy(go);
        }
        // Reflection clears the static Instance, so this test's scene 1 is not wired to an object
        // from an earlier test.
        typeof(PlaygamesScript).GetProperty("Instance").SetValue(null, null);
        Social.achievements.Clear();
        Social.scores.Clear();
        // A theory below sets Skipped or Failed; every other test expects Finished.
        Advertisement.result = ShowResult.Finished;
        // Redirected before Start so output from the first Awake calls is counted.
        Console.SetOut(output);
        Program.Start();
    }

    static string Screen => Program.Screen();

    static int Crates => Engine.inPlay.Count(o => o.tag == "crate");

    static Spawner Spawner => Program.spawner.GetComponent<Spawner>();

    /// <summary>
    /// Escape makes the text literal, so characters such as ( are not read as regex syntax.
    /// </summary>
    int Count(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Only checks that each command was accepted; the tests assert the outcomes.
            Assert.Null(Program.Execute(line));
        }
    }

    static void Play() => Do("wait 3", "click menuToPlaying");

    static void Drop() => Do("tap", "wait 1");

    static void GameOver() => Do("fall", "wait 3");

    [Fact]
    public void Logo_gives_way_to_the_game_after_three_seconds()
    {
        // 2.9 s is 174 frames, so the logo still shows; 0.1 s more reaches 180 frames, three
        // seconds.
        Do("wait 2.9");
        Assert.EndsWith("logo", Screen);
        Do("wait 0.1");
        Assert.Contains("menu title", Screen);
    }

    [Fact]
    public void Play_Games_signs_in_once_and_its_object_outlives_scene_loads()
    {
        Do("wait 3");
        GameObject kept = PlaygamesScript.Instance.gameObject;
        Application.LoadLevel(0);
        Do("wait 3");
        Assert.Equal(1, Count("platform active"));
        Assert.Equal(1, Count("player signed in"));
        // After the reload exactly one object carries PlaygamesScript, and it is the same object
        // as before.
        Assert.Same(kept, Assert.Single(Engine.inPlay, o => o.GetComponent<PlaygamesScript>() != null));
    }

    [Fact]
    public void Play_shows_a_random_crate_and_a_zero_score()
    {
        Play();
        SpriteRenderer sr = Program.spawner.GetComponent<SpriteRenderer>();
        Assert.True(sr.enabled);
        Assert.Same(Spawner.sprite[Spawner.CurrentCrate], sr.sprite);
        Assert.Contains("score 0  best 0  menu none", Screen);
        Assert.Equal(1, Social.achievements["YOUR_ACHIEVEMENT_ID_3"]);
    }

    [Fact]
    public void A_tap_drops_the_shown_crate_and_the_next_shows_a_second_later()
    {
        Play();
        string shown = Spawner.crateType[Spawner.CurrentCrate].name;
        Do("tap");
        Assert.Equal(shown + "(Clone)", Program.Crate().name);
        Assert.Equal(Program.spawner.transform.position.y, Program.Crate().transform.position.y);
        // A second tap within the second adds no crate, and the score rises one second after the
        // first tap.
        Do("tap", "wait 0.9");
        Assert.Equal(1, Crates);
        Assert.Contains("score 0", Screen);
        Do("wait 0.1");
        Assert.Contains("score 1", Screen);
        for (int i = 0; i < 4; i++)
        {
            Drop();
        }
        // Five drops in all: the first plus the four in the loop.
        Assert.Equal(5, Social.achievements[GPGSIds.achievement_100_grumpboxes]);
        Assert.Equal(100, Social.achievements["YOUR_ACHIEVEMENT_ID_11"]);
        Assert.False(Social.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_12"));
    }

    [Fact]
    public void A_landed_crate_freezes_and_sounds_once()
    {
        Play();
        Do("tap", "wait 0.5", "land", "wait 0.05");
        Rigidbody2D rb = Program.Crate().GetComponent<Rigidbody2D>();
        // After the first land and 0.05 s the crate is not yet frozen; after a second land and a
        // longer wait it is frozen and no longer moves.
        Assert.NotEqual(RigidbodyConstraints2D.FreezeAll, rb.constraints);
        Do("land", "wait 0.1");
        float y = Program.Crate().transform.position.y;
        Do("wait 1");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, rb.constraints);
        Assert.Equal(y, Program.Crate().transform.position.y);
        Assert.Equal(1, Count("landing sound"));
        Assert.Equal(1, Count("puffs dust"));
    }

    [Fact]
    public void A_crate_idles_every_five_to_ten_seconds_then_pauses()
    {
        Play();
        Do("tap", "wait 4.9");
        Assert.Equal(0, Count(" animation"));
        Do("wait 5.1");
        // Within 10 s one of the three idle animations has played, and no other plays in the next
        // 2.9 s.
        Assert.Matches("(blink|lookSides|lookUp) animation", output.ToString());
        Do("wait 2.9");
        Assert.Equal(1, Count(" animation"));
    }

    [Fact]
    public void Overlaps_lift_camera_and_detector_and_stop_a_descent()
    {
        Play();
        Do("tap", "overlap 10");
        // Ten overlap steps lift the camera from 3 to 3.1 and the spawner from 4 to 4.2, so 0.01
        // and 0.02 per step.
        Assert.Equal(3.1f, Program.cam.transform.position.y, 3);
        Assert.Equal(4.2f, Program.spawner.transform.position.y, 3);
        Do("wait 1", "fall", "wait 3", "click ShowRewardedVideo", "wait 0.1", "overlap 1");
        float y = Program.cam.transform.position.y;
        Do("wait 1");
        // After a continue, one overlap step stops the camera's descent above 2.6.
        Assert.Equal(y, Program.cam.transform.position.y);
        Assert.True(y > 2.6f);
    }

    [Fact]
    public void A_fallen_crate_ends_the_game_and_saves_the_best()
    {
        Play();
        Drop();
        // The tap after the fall drops no crate: the count stays at one until the game-over menu
        // appears at 3 s.
        Do("fall", "tap", "wait 2.9");
        Assert.Contains("menu none", Screen);
        Assert.Equal(1, Crates);
        Do("wait 0.1");
        Assert.Contains("score 1  best 1  menu game over  button video", Screen);
        Assert.Equal("1", Program.controller.GetComponent<gameController>().uiScore.text);
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(1, Social.scores.Single().Value);
        Do("wait 0.5");
        Assert.Equal(0, Crates);
    }

    [Fact]
    public void A_watched_video_continues_once_per_game()
    {
        Play();
        Drop();
        GameOver();
        Do("click ShowRewardedVideo", "tap", "wait 1.9", "tap");
        Assert.Contains("menu none", Screen);
        Assert.Equal(0, Crates);
        Assert.True(Program.spawner.GetComponent<SpriteRenderer>().enabled);
        Assert.InRange(Program.cam.transform.position.y, 2.5f, 2.6f);
        Assert.Equal(100, Social.achievements["YOUR_ACHIEVEMENT_ID_7"]);
        Do("wait 0.1", "tap");
        Assert.Equal(1, Crates);
        Do("wait 3");
        GameOver();
        // A second game over in the same game offers the gray button instead of the video.
        Assert.Contains("menu game over  button gray", Screen);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void A_skipped_or_failed_video_reloads_the_game(ShowResult result)
    {
        Play();
        Drop();
        GameOver();
        Advertisement.result = result;
        Do("click ShowRewardedVideo");
        // The screen is back at the title with score, best and crates all at zero.
        Assert.Contains("score 0  best 0  menu title  button -  crates 0", Screen);
        Assert.False(Social.achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_7"));
    }

    [Fact]
    public void Restart_reloads_the_game_and_a_lower_score_keeps_the_saved_best()
    {
        Play();
        Drop();
        Drop();
        GameOver();
        Do("click resetGame");
        Assert.Equal(1, Count("Banner destroyed"));
        Assert.Equal(1, Count("Interstitial destroyed"));
        Assert.Contains("score 0  best 0  menu title", Screen);
        Do("click menuToPlaying", "tap");
        GameOver();
        // A score of 1, below the saved best of 2, leaves both the shown best and HighScore at 2.
        Assert.Contains("score 1  best 2  menu game over", Screen);
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void Banner_and_interstitial_follow_the_game_overs_of_each_scene()
    {
        Play();
        Assert.Equal(1, Count("Banner loaded"));
        Assert.Equal(1, Count("Banner shows"));
        Drop();
        GameOver();
        Assert.Equal(1, Count("Banner hidden"));
        Assert.Equal(1, Count("Interstitial loaded"));
        Do("click ShowRewardedVideo", "wait 5");
        Assert.Equal(2, Count("Banner shows"));
        Drop();
        GameOver();
        Assert.Equal(1, Count("Interstitial shows"));
        Do("click resetGame", "click menuToPlaying");
        Drop();
        GameOver();
        Assert.Equal(2, Count("Interstitial loaded"));
        Assert.Equal(1, Count("Interstitial shows"));
        // Quit sends OnApplicationQuit, adding a second banner and interstitial Destroy to the
        // ones from resetGame.
        Program.Quit();
        Assert.Equal(2, Count("Banner destroyed"));
        Assert.Equal(2, Count("Interstitial destroyed"));
    }

    [Fact]
    public void Play_Games_screens_list_this_runs_scores_and_achievements()
    {
        Play();
        Drop();
        GameOver();
        Do("click resetGame", "click menuToPlaying");
        Drop();
        Drop();
        GameOver();
        Do("click ShowLeaderboards", "click ShowAchievements");
        // Scores from both games, highest first, as ShowLeaderboardUI orders them.
        Assert.Matches(@"Leaderboard:\s+YOUR_LEADERBOARD_ID: 2\s+YOUR_LEADERBOARD_ID: 1\s", output.ToString());
        Assert.Contains("YOUR_ACHIEVEMENT_ID_1: 100", output.ToString());
        Assert.Contains("YOUR_ACHIEVEMENT_ID_2: 3", output.ToString());
    }

    [Fact]
    public void Only_one_game_over_starts_within_eight_seconds()
    {
        Play();
        Drop();
        Do("fall", "wait 3", "click ShowRewardedVideo", "wait 2");
        Drop();
        GameOver();
        Assert.Contains("menu none", Screen);
        // After a continue, a game over begun within eight seconds of the first shows no menu; a
        // later fall does, and only two scores are reported.
        Do("fall", "wait 3");
        Assert.Contains("menu game over", Screen);
        Assert.Equal(2, Social.scores.Count);
    }

    [Fact]
    public void Drops_past_a_hundred_go_on_like_the_others()
    {
        Play();
        for (int i = 0; i < 101; i++)
        {
            Drop();
        }
        // 101 drops give score 101 and 101 crates in play, with no exception printed.
        Assert.Contains("score 101", Screen);
        Assert.Equal(101, Crates);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
