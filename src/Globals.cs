/*
 * Holds level-wide state and rules as a scene singleton: move count, walls broken, win and loss
 * flags, and level loading. Setting MoveCount refreshes the HUD and ends the level once maxMoves
 * is exceeded. Setting WallsBroken wins at wallsBrokenToWin. TriggerVictory and TriggerLoss each
 * act once, showing a HUD message, a button and a sound, and a loss is ignored after a win.
 */
using SceneManager = UnityEngine.SceneManagement.SceneManager;

using UnityEngine;

public class Globals : MonoBehaviour
{
    public AudioClip music;

    public BallControl[] playerBall;

    public WallGenerator[] winConditionObject;

    [HideInInspector]
    public bool levelHasBeenWon;
    [HideInInspector]
    public bool levelHasBeenLost;

    private int moveCount;

    private int wallsBroken;

    private static Globals instance;

    public OutputThingies[] thingsToOutput;

    public int maxMoves = 3;

    [Tooltip("make this a positive number to enable win condition")]
    public int wallsBrokenToWin = -1;

    public string NextLevel = string.Empty;

    public bool allowInGameMenu = true;

    public int MoveCount
    {
        get
        {
            return moveCount;
        }

        set
        {
            moveCount = value;
            HUD hud = HUD.Instance();
            if (hud != null)
            {
                hud.UpdateSwipesLeft();
                // Loss comes only when the count passes maxMoves: with 3, the fourth swipe ends
                // the level. The check runs only when a HUD is found.
                if (maxMoves > 0 && moveCount > maxMoves)
                {
                    TriggerLoss("You ran out of swipes :(\nTry again!");
                }
            }
        }
    }

    /// <summary>
    /// Finds the scene's Globals on first use; if there is none it creates an empty object carrying
    /// one with default field values.
    /// </summary>
    public static Globals Instance()
{
    if(instance == null)
    {
        instance = FindObjectOfType(typeof(Globals)) as Globals;
        if (instance == null)
        {
            GameObject go = new GameObject("<" + typeof(Globals).Name + ">");
            instance = go.AddComponent<Globals>();
        }
    }
    return instance;
}
void Start()
{
    if (music != null)
    {
        Sound.Instance().UseBackGroundMusic(music);
    }
    // Resets through the setter so the HUD shows the full swipe count at start.
    MoveCount = 0;
}

void Update()
{
    // F9 forces a win.
    if(Input.GetKeyDown(KeyCode.F9))
    {
        TriggerVictory();
    }
}

public void EndGame()
    {
        Application.Quit();
    }

    public void StartLevel(string level)
    {
        // A null or empty name reloads the current scene.
        if (level == null || level.Length == 0)
        {
            level = SceneManager.GetActiveScene().name;
        }
        SceneManager.LoadScene(level);
    }

    public void GoToNextLevel()
    {
        StartLevel(NextLevel);
    }

    public void TriggerVictory()
    {
        if (!levelHasBeenWon)
        {
            levelHasBeenWon = true;
            Debug.Log("Winner!");
            HUD.Message("Winner!");
            HUD.Instance().nextLevelButton.gameObject.SetActive(true);

            Sound.Instance().PlayWinSound(transform.position, false);
        }
    }
    public void TriggerLoss(string message)
    {
        // Both flags are checked, so a win already shown cannot be replaced by a loss.
        if (!levelHasBeenLost && !levelHasBeenWon)
        {
            levelHasBeenLost = true;
            Debug.Log("Loss");
            HUD.Message(message);
            HUD.Instance().retryButton.gameObject.SetActive(true);

            Sound.Instance().PlayLossSound(transform.position, false);
        }
    }
    public int WallsBroken
    {
        get
        {
            return wallsBroken;
        }

        set
        {
            wallsBroken = value;
            // The default of -1 leaves this win condition off.
            if(wallsBrokenToWin > 0 && wallsBroken >= wallsBrokenToWin)
            {
                TriggerVictory();
            }
        }
    }

    /// <summary>
    /// Serializable so entries can be edited in the inspector; HUD shows them in array order.
    /// </summary>
    [System.Serializable]
    public struct OutputThingies
    {
        public string text;
        public float timeToShow;
    }
}
