/*
 * Drops crates on tap and keeps the in-game score. The preview sprite shows the next randomly
 * chosen crate. spawnCrate instantiates that prefab here, hides the preview and blocks further
 * drops. One second later, makeSpriteVisible picks a new crate, re-enables dropping and adds a
 * point. StartGame sets score to -1, so its own makeSpriteVisible call shows 0. gameController
 * toggles dropping through setCanDropFalse/True and reads the result with getScore.
 */
using UnityEngine;
using TMPro;
using System;

public class Spawner : MonoBehaviour {

    private SpriteRenderer sr;
    public Sprite[] sprite;
    public GameObject[] crateType;

    private GameObject[] inGameCrate;

    private int cratesCount;

    bool canDrop;

    //score variables
    int score;
    public TextMeshProUGUI scoreText;

    public int CurrentCrate;
    

    

    public GameObject googlePlayobject;
    

    // Use this for initialization
    void Start () {
        sr = GetComponent<SpriteRenderer>();
        // Stays hidden until StartGame, so no preview shows on the title menu.
        sr.enabled = false;

        

        // Holds the last 100 crates. spawnCrate writes at cratesCount wrapped to the array's length,
        // so drops past 100 reuse the oldest slots.
        inGameCrate = new GameObject[100];
    }
    
    public void StartGame()
    {
        cratesCount = 0;
        randomizeCurrentBlock();
        setCurrentSprite();
        score = -1;
        makeSpriteVisible();
        
    }

    public void spawnCrate()
    {
        if(canDrop == true)
        {
            // Example: the 101st drop has cratesCount 100, so 100 % 100 puts it in slot 0,
            // overwriting the reference to the first crate.
            inGameCrate[cratesCount % inGameCrate.Length] = Instantiate(crateType[CurrentCrate],
                                            new Vector3(transform.position.x, transform.position.y, 0),
                                            Quaternion.identity);

            sr.enabled = false;

            Invoke("makeSpriteVisible", 1);

            // Stays false until makeSpriteVisible runs one second later, so taps in between do
            // nothing.
            canDrop = false;

            cratesCount++;
            PlaygamesScript.IncrementAchievement(GPGSIds.achievement_100_grumpboxes, 1);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_8", 1);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_9", 1);
        PlaygamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_10", 1);
                
        }
    }

    void checkScoreAchievements()
    {
        // Exact equality works because score rises by exactly one per makeSpriteVisible call.
        if(score == 5)
        {
            PlaygamesScript.UnlockAchievement("YOUR_ACHIEVEMENT_ID_11");
        }
        if (score == 10)
        {
            PlaygamesScript.UnlockAchievement("YOUR_ACHIEVEMENT_ID_12");
        }
        if (score == 15)
        {
            PlaygamesScript.UnlockAchievement("YOUR_ACHIEVEMENT_ID_13");
        }
        if (score == 20)
        {
            PlaygamesScript.UnlockAchievement("YOUR_ACHIEVEMENT_ID_14");
        }
        if (score == 25)
        {
            PlaygamesScript.UnlockAchievement("YOUR_ACHIEVEMENT_ID_15");
        }
    }

    void makeSpriteVisible()
    {
        randomizeCurrentBlock();
        setCurrentSprite();

        sr.enabled = true;

        canDrop = true;

        // A point is counted each time a new crate becomes droppable. The first call after
        // StartGame turns -1 into 0.
        score++;
        checkScoreAchievements();


        scoreText.text = score.ToString();

        
    }

    public void ShowCrate()
    {
        sr.enabled = true;
    }

    public void HideCrate()
    {
        sr.enabled = false;
    }

    public void setCanDropFalse()
    {
        canDrop = false;
    }

    public void setCanDropTrue()
    {
        canDrop = true;
    }

    

    

    

    private void randomizeCurrentBlock()
    {
        // The upper bound 4 is excluded, giving 0 to 3, so sprite and crateType need at least four
        // entries.
        CurrentCrate = UnityEngine.Random.Range(0, 4);
    }

    void setCurrentSprite()
    {
        sr.sprite = sprite[CurrentCrate];
    }


    public int getScore()
    {
        return score;
    }



}
