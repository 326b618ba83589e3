// The engine's part: builds the two scenes in code, as the editor would have, and turns typed lines
// into taps, time, physics contacts and button presses on the stand-in engine.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads commands from standard input and drives the Engine loop with them; the public static
/// fields below are how Execute and Screen reach the game scene.
/// </summary>
public static class Program
{
    /// <summary>
    /// Messages that click may send to the game controller; Execute refuses any other name, so only
    /// these method names are ever sent.
    /// </summary>
    public static readonly string[] Buttons = { "menuToPlaying", "ShowRewardedVideo", "resetGame", "ShowLeaderboards", "ShowAchievements" };

    /// <summary>
    /// Set by BuildGame each time scene 1 is built, so after a reload they point at the new
    /// objects; until the first build they are null.
    /// </summary>
    public static GameObject controller, titleMenu, gameoverMenu, spawner, cam, ground, videoButton;
    public static TextMeshProUGUI scoreText, bestText;

    /// <summary>
    /// Each line is carried out, any problem is printed, then the screen line is printed; input
    /// ends at end of stream or at a line that trims to quit, and only then does Quit run.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string problem = Execute(line);
            if (problem != null)
            {
                Console.WriteLine(problem);
            }
            Console.WriteLine(Screen());
        }
        Quit();
    }

    /// <summary>The app's end: OnApplicationQuit to what is in play.</summary>
    public static void Quit()
    {
        // ToList takes a copy because a handler may remove objects from Engine.inPlay while the
        // loop runs.
        foreach (GameObject go in Engine.inPlay.ToList())
        {
            Engine.Send(go, "OnApplicationQuit");
        }
    }

    /// <summary>Registers the scene builders and loads scene 0, as the engine does at launch.</summary>
    public static void Start()
    {
        // Both builders are registered before LoadLevel(0), which calls scenes[index] directly and
        // would throw on a missing key.
        Engine.scenes[0] = BuildLogo;
        Engine.scenes[1] = BuildGame;
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Returns the new component; its object is not yet in play, so callers pass its gameObject to
    /// Engine.Add, which runs Awake.
    /// </summary>
    static T Make<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector2(x, y);
        return go.AddComponent<T>();
    }

    public static void BuildLogo()
    {
        Engine.Add(Make<LogoScreen>("logo").gameObject);
        Engine.Add(Make<PlaygamesScript>("play games").gameObject);
    }

    public static void BuildGame()
    {
        gameController gc = Make<gameController>("game controller");
        controller = gc.gameObject;
        titleMenu = new GameObject("title menu");
        gameoverMenu = new GameObject("game over menu");
        // Screen counts a menu as shown only when its x is above -1000, so the game-over menu
        // starts hidden while the title menu, at x 0, shows.
        gameoverMenu.transform.position = new Vector2(-2000, 0);
        TextMeshProUGUI overScore = Make<TextMeshProUGUI>("game over score");
        bestText = Make<TextMeshProUGUI>("best");
        scoreText = Make<TextMeshProUGUI>("score");
        overScore.text = bestText.text = scoreText.text = "0";

        Spawner sp = Make<Spawner>("spawner", 0, 4);
        spawner = sp.gameObject;
        spawner.AddComponent<SpriteRenderer>();
        spawner.AddComponent<CrateDetector>();
        sp.scoreText = scoreText;
        sp.sprite = new Sprite[4];
        sp.crateType = new GameObject[4];
        // The four crate objects are never added to play: Instantiate copies them, so Crate() and
        // the crate counts see only the copies.
        for (int i = 0; i < 4; i++)
        {
            sp.sprite[i] = new Sprite { name = "crate sprite " + i };
            GameObject crate = new GameObject("crate " + i) { tag = "crate" };
            crate.AddComponent<Rigidbody2D>();
            crate.AddComponent<Collider2D>();
            crate.AddComponent<Animator>();
            crate.AddComponent<AudioSource>();
            crate.AddComponent<ParticleSystem>();
            crate.AddComponent<BecomeKinematicOnCollision>();
            crate.AddComponent<playSoundOnCollison>();
            crate.AddComponent<CrateAi>();
            sp.crateType[i] = crate;
        }

        // Kinematic, so Engine.Frame's gravity step leaves the camera where scripts put it.
        cam = Make<Rigidbody2D>("camera", 0, 3).gameObject;
        cam.GetComponent<Rigidbody2D>().isKinematic = true;
        cam.AddComponent<camMover>();
        cam.AddComponent<touchDetector>().spawnerr = spawner;
        admobads ads = Make<admobads>("ads");
        destroyOnTriggerEnter groundScript = Make<destroyOnTriggerEnter>("ground", 0, -5);
        groundScript.gamecontrollerObject = controller;
        ground = groundScript.gameObject;
        Button video = Make<Button>("video button");
        videoButton = video.gameObject;
        Image gray = Make<Image>("gray button");

        gc.titleMenu = titleMenu;
        gc.gameoverMenu = gameoverMenu;
        gc.uiScore = overScore;
        gc.uiHighScore = bestText;
        gc.spawnerGO = spawner;
        gc.cam = cam;
        gc.admobObj = ads.gameObject;
        // The null-conditional gives null for both fields when PlaygamesScript.Instance is null.
        gc.googlePlayObj = PlaygamesScript.Instance?.gameObject;
        gc.videoButton = video;
        gc.continueGrayButton = gray;
        sp.googlePlayobject = gc.googlePlayObj;

        // Objects go into play only after every field is wired, so each Awake already sees its
        // references; the order of this array is the order of their Awake calls.
        foreach (GameObject go in new[] { controller, titleMenu, gameoverMenu, overScore.gameObject, bestText.gameObject, scoreText.gameObject, spawner, cam, ads.gameObject, ground, videoButton, gray.gameObject })
        {
            Engine.Add(go);
        }
    }

    /// <summary>
    /// False before scene 1 is built and once the controller leaves Engine.inPlay.
    /// </summary>
    static bool GameLoaded => Engine.inPlay.Contains(controller);

    /// <summary>The newest crate in play, or null.</summary>
    public static GameObject Crate() => Engine.inPlay.LastOrDefault(o => o.tag == "crate");

    /// <summary>Carries out one typed line; returns what went wrong, or null.</summary>
    public static string Execute(string line)
    {
        // Runs of spaces are dropped, so a blank line does nothing and runs no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        float number = 0;
        // Invariant culture reads 1.5 the same on every locale; a negative or unparsable second
        // word counts as no number, so wait -1 is refused.
        bool hasNumber = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= 0;
        GameObject crate = Crate();
        // Checked before the switch so land, fall and overlap never act on a null crate; the other
        // commands do not use it.
        if (crate == null && (words[0] == "land" || words[0] == "fall" || words[0] == "overlap"))
        {
            return "no crate yet: tap to drop one";
        }
        Collider2D collider = crate?.GetComponent<Collider2D>();
        switch (words[0])
        {
            case "tap":
                Engine.Tap();
                return null;
            case "wait":
                if (!hasNumber)
                {
                    return "wait takes a number of seconds, as in: wait 1.5";
                }
                // Run rounds to whole frames: wait 1.5 runs 90 frames of 1/60 s.
                Engine.Run(number);
                return null;
            case "land":
                Engine.Send(crate, "OnCollisionEnter2D");
                return null;
            case "fall":
                // The ground receives the trigger with the newest crate's collider as its
                // argument.
                Engine.Send(ground, "OnTriggerEnter2D", collider);
                return null;
            case "overlap":
                // Comparing with the int cast refuses fractions, so overlap 2.5 fails while
                // overlap 30 runs 30 steps.
                if (!hasNumber || number != (int)number)
                {
                    return "overlap takes a whole number of physics steps, as in: overlap 30";
                }
                // Each step sends the stay message to the camera, then the spawner, then runs one
                // frame; overlap 10 advances time by 10/60 s.
                for (int i = 0; i < number; i++)
                {
                    Engine.Send(cam, "OnTriggerStay2D", collider);
                    Engine.Send(spawner, "OnTriggerStay2D", collider);
                    Engine.Frame();
                }
                return null;
            case "click":
                // Also refused while the logo scene is up, since the controller is not in play
                // then.
                if (words.Length < 2 || !Buttons.Contains(words[1]) || !GameLoaded)
                {
                    return "no button for that: click takes one of " + string.Join(", ", Buttons);
                }
                Engine.Send(controller, words[1]);
                return null;
            default:
                return "unknown command '" + words[0] + "': use tap, wait S, land, fall, overlap N, click M or quit";
        }
    }

    /// <summary>One line of what is on screen.</summary>
    public static string Screen()
    {
        if (!GameLoaded)
        {
            return FormattableString.Invariant($"t {Engine.time:0.00}  logo");
        }
        // Title wins if both menus are on screen; none means both are at x -1000 or below.
        string menu = titleMenu.transform.position.x > -1000 ? "title" : gameoverMenu.transform.position.x > -1000 ? "game over" : "none";
        // The button is only reported on the game-over menu: video when the video button's local x
        // is above -1000, otherwise gray.
        string button = menu != "game over" ? "-" : videoButton.transform.localPosition.x > -1000 ? "video" : "gray";
        int crates = Engine.inPlay.Count(o => o.tag == "crate");
        // Invariant formatting keeps a dot in t and camera, as in t 3.00 and camera 3.10.
        return FormattableString.Invariant($"t {Engine.time:0.00}  score {scoreText.text}  best {bestText.text}  menu {menu}  button {button}  crates {crates}  camera {cam.transform.position.y:0.00}");
    }
}
