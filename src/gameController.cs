/*
 * Drives the flow between the title menu, play and game over. menuToPlaying hides the title and
 * starts the spawner. When a crate falls off, playingToGameover records and reports the score,
 * saves the high score and shows the game-over panel. From there, a finished rewarded video
 * continues the same run by lowering the camera and re-enabling drops after 2 seconds. A skipped
 * or failed video, or resetGame, reloads the level instead. Panels are shown and hidden by moving
 * them between panelStartPos and off-screen x -2000.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Advertisements;



public class gameController : MonoBehaviour {

    public GameObject titleMenu;
    public GameObject gameoverMenu;

    public TextMeshProUGUI uiScore;
    public TextMeshProUGUI uiHighScore;


    private admobads adScript;
    

    public GameObject spawnerGO;
    private camMover camScript;
    public GameObject cam;

    private touchDetector touchScript;

    private Spawner spawnerScript;

    private Vector2 panelStartPos;
    private int score;
    private int highScore;


    public GameObject admobObj;

    public GameObject googlePlayObj;

    public Button videoButton;

    public Image continueGrayButton;

    private bool canContinue;

    // Use this for initialization

    string gameId = "YOUR_UNITY_ADS_GAME_ID";

    private bool isTesting = false;

    

    void Awake()   {   Application.targetFrameRate = 60;   }

    void Start () {
        // GetInt returns 0 when no high score has been saved yet.
        highScore = PlayerPrefs.GetInt("HighScore");
        camScript = cam.GetComponent<camMover>();
        touchScript = cam.GetComponent<touchDetector>();
        adScript = admobObj.GetComponent<admobads>();
        

        Advertisement.Initialize(gameId, isTesting);

        canContinue = true;
        

        spawnerScript = spawnerGO.GetComponent<Spawner>();
        // Both panels use the title menu's initial position as their on-screen spot.
        panelStartPos = titleMenu.transform.position;
        moveTitleMenuToStartPos();

	}

    public void ShowLeaderboards()
    {
        PlaygamesScript.ShowLeaderboardsUI();
    }

    public void ShowAchievements()
    {
        PlaygamesScript.ShowAchievementsUI();
    }

    void moveCameraDown()
    {
        camScript.moveDown();
    }
	
    
    public void moveTitleMenuToStartPos()
    {
        
        titleMenu.transform.position = panelStartPos;
    }

    void moveGameoverMenuToStartPos()
    {
        adScript.gameOver();
        spawnerScript.HideCrate();
        // The video offer appears only if no continue has been used and a rewarded ad is ready.
        // Otherwise the gray button takes its place.
        if(canContinue == true) {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                moveVideoButtonIn();
            }
            else
            {
                moveVideoButtonOut();
            }
        }
        else
        {
            moveVideoButtonOut();
        }

        gameoverMenu.transform.position = panelStartPos;
    }

    void moveVideoButtonIn()
    {
        videoButton.transform.localPosition = new Vector2(0, 18.9f);
        continueGrayButton.transform.localPosition = new Vector2(-2000, -1000);
        // Cleared here as well as in ShowRewardedVideo, so the offer is shown at most once per
        // level load.
        canContinue = false;
    }

    void moveVideoButtonOut()
    {
        videoButton.transform.localPosition = new Vector2(-2000, -20018.9f);
        continueGrayButton.transform.localPosition = new Vector2(0, 18.9f);
    }

    public void moveTitleMenuAway()
    {
        titleMenu.transform.position = new Vector2(-2000, 0);
        PlaygamesScript.UnlockAchievement(GPGSIds.achievement_first_game);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_3", 1);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_4", 1);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_5", 1);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_6", 1);
    }

    public void moveGameoverMenuAway()
    {
        spawnerScript.ShowCrate();
        adScript.showBannerAd();
        gameoverMenu.transform.position = new Vector2(-2000, 0);
    }

    void sendScoreToGooglePlaygames(int scr)
    {
        PlaygamesScript.AddScoreToLeaderboard(GPGSIds.leaderboard_all_time_high_scores, scr);
    }

    void setHighScore()
    {
        if(score >= highScore)
        {
            highScore = score;
            // Saved under the same "HighScore" key that Start reads.
            PlayerPrefs.SetInt("HighScore", highScore);
        }
    }

    public void setCantdrop()
    {
        // Blocks both the spawner and tap input, so no crate can drop while gameover is pending.
        spawnerScript.setCanDropFalse();
        touchScript.setCanTouch(false);
    }

    void setCanDrop()
    {
        spawnerScript.setCanDropTrue();
        touchScript.setCanTouch(true);
    }

    void continuePlaying()
    {
        moveGameoverMenuAway();
        moveCameraDown();
        // Input stays blocked for 2 seconds while the camera moves down.
        Invoke("setCanDrop", 2);



        PlaygamesScript.UnlockAchievement("YOUR_ACHIEVEMENT_ID_7");
        
    }
    
    public void playingToGameover()
    {
        // The spawner's score counts crates that became droppable, starting at 0.
        score = spawnerScript.getScore();
        if(score > highScore)  { highScore = score;  }
        setHighScore();

        uiHighScore.text = highScore.ToString();
        uiScore.text = score.ToString();



        sendScoreToGooglePlaygames(score);
        moveGameoverMenuToStartPos();
    }

    public void menuToPlaying()
    {
        moveTitleMenuAway();
        
        spawnerScript.StartGame();
    }

    public void resetGame()
    {
        adScript.destroyBanners();
        Application.LoadLevel(1);
    }



    public void ShowRewardedVideo()
    {
        // Set before the ad plays, so a later game over in this run offers no second continue.
        canContinue = false;

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a fully watched video continues the run. A skip or failure reloads level 1, whose
        // Start shows the title menu again.
        if (result == ShowResult.Finished)
        {
            continuePlaying();
        }
        else if (result == ShowResult.Skipped)
        {
            resetGame();
        }
        else if (result == ShowResult.Failed)
        {
            resetGame();
        }
    }
}
