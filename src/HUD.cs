/*
 * Drives the on-screen text and buttons: a timed sequence of messages from Globals.thingsToOutput,
 * the swipes-left counter, the retry and next-level buttons and an in-game menu. ReStart runs on
 * Start and after each scene load. It clears the texts, hides the buttons and menu, and begins the
 * message sequence again at index 0. Button handlers forward to Globals, and the static Message
 * overwrites the main text.
 */
using SceneManager = UnityEngine.SceneManagement.SceneManager;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HUD : MonoBehaviour
{
    public TextMeshProUGUI GUIOutput;

    private int whichThingToOutput;

    public GameObject inGameMenu;

    /// <summary>
    /// Shows the entry at whichThingToOutput, then schedules itself after that entry's timeToShow
    /// with the next index; past the last entry it clears the text. A timeToShow of 2.5 waits 2500
    /// ms.
    /// </summary>
    private void DoNextOutput()
    {
        if(GUIOutput == null)
        {
            return;
        }

        // Stops once the level is won or lost, so the result message stays on screen.
        if(Globals.Instance().levelHasBeenWon == true ||
            Globals.Instance().levelHasBeenLost == true)
        {
            return;
        }


        if (Globals.Instance().thingsToOutput == null ||
            whichThingToOutput >= Globals.Instance().thingsToOutput.Length)
        {
            GUIOutput.text = string.Empty;
        }
        else
        {
            GUIOutput.text = Globals.Instance().thingsToOutput[whichThingToOutput].text;

            NS.Timer.setTimeout(delegate
            {
                whichThingToOutput++;
                DoNextOutput();

            }, (int)(Globals.Instance().thingsToOutput[whichThingToOutput].timeToShow * 1000));
        }
    }

    public Button retryButton;
    public Button nextLevelButton;

    // Start is called before the first frame update
    void Start()
    {
        ReStart();
        // The handler is removed when this HUD is destroyed.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        ReStart();
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void ReStart()
    {
        // Checks for a destroyed HUD.
        if (this == null || gameObject == null)
        {
            return;
        }

        whichThingToOutput = 0;

        if (GUIOutput != null)
        {
            GUIOutput.text = string.Empty;
        }

        if (moveCountOutput != null)
        {
            moveCountOutput.text = string.Empty;
        }

        if (retryButton != null)
        {
            retryButton.gameObject.SetActive(false);
        }
        if (nextLevelButton != null)
        {
            nextLevelButton.gameObject.SetActive(false);
        }


        DoNextOutput();

        if (inGameMenu != null)
        {
            inGameMenu.SetActive(false);
        }
    }

    public void UpdateSwipesLeft()
    {
        Globals globals = Globals.Instance();
        if (moveCountOutput != null && globals.maxMoves > 0)
        {
            // With maxMoves 3 and MoveCount 1 this shows "Swipes Left: 2 / 3"; with maxMoves 0 or
            // less the counter is left unchanged.
            moveCountOutput.text = "Swipes Left: " + (globals.maxMoves - globals.MoveCount) + " / " + globals.maxMoves;
        }
    }

    /// <summary>
    /// Same lazy lookup as Globals; a HUD created here has none of its text or button references
    /// set.
    /// </summary>
    public static HUD Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(HUD)) as HUD;
            if (instance == null)
            {
                GameObject go = new GameObject("<" + typeof(HUD).Name + ">");
                instance = go.AddComponent<HUD>();
            }
        }
        return instance;
    }

    private static HUD instance;

    // Update is called once per frame
    void Update()
    {
        // The "Cancel" input button opens or closes the menu.
        if (Input.GetButtonDown("Cancel"))
        {
            ToggleMenu();
        }
    }
    public void NextLevel()
    {
        Globals.Instance().GoToNextLevel();
    }
    public void RestartLevel()
    {
        Globals.Instance().StartLevel(string.Empty);
    }
    public void GoToLevel(string lvl)
    {
        Globals.Instance().StartLevel(lvl);
    }
    public void Quit()
    {
        Globals.Instance().EndGame();
    }
    public void ToggleMenu()
    {
        if (inGameMenu != null && Globals.Instance().allowInGameMenu)
        {
            // Flips the menu based on its current activeInHierarchy state.
            inGameMenu.SetActive(!inGameMenu.activeInHierarchy);
        }
    }
    public static void Message(string text)
    {
        Instance().GUIOutput.text = text;
    }

	public TextMeshProUGUI moveCountOutput;
}
