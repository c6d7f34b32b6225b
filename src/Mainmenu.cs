/*
 * Drives the main menu scene. Start restores the sound, music and control-side toggles from static
 * fields and PlayerPrefs, and shows the saved coins. It also copies inspector flags into statics
 * that LevelCompletion reads during levels. Update pages the level-select strip from horizontal
 * swipes and slides it toward the active page each frame; the next and previous buttons call the
 * same paging methods. SelectLevel loads a level, or the tutorial scene if the tutorial is not
 * done, and logs a start event. Static fields keep their values across scene loads until the app
 * closes, which is how they carry settings between the menu and the levels.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Mainmenu : MonoBehaviour
{

    /// <summary>
    /// Counted completions toward the rate prompt, and the count that triggers the prompt.
    /// </summary>
    public static int rateAttemptStatus = 0;
    public static int rateTargetAttempt = 3;
    /// <summary>
    /// Either -1 or 1, matching the saved "ControlLeftStatus".
    /// </summary>
    public static int gameplayButtonType = -1;

    public static int selectedLevel = 0;

    private AudioManager AudioManagerComponent;

    [Space(7)]
    public BGMusic BGMusicComponent;

    public GameObject LevelSelectPanel;

    public GameObject MainmenuPanel;

    public GameObject upgradesPanel;

    public GameObject settingsPanel;

    public GameObject nextButton;

    public GameObject previousButton;

    public GameObject moreGamesButton;

    public GameObject rateItButton;

    [Space(3)]
    public GameObject ExitPanel;

    /// <summary>
    /// Held only in memory, not in PlayerPrefs.
    /// </summary>
    public static bool soundStatus = true;

    [Space(3)]
    public GameObject SoundOn;

    public GameObject SoundOff;

    public static bool musicStatus = true;

    public GameObject MusicOn;

    public GameObject MusicOff;

    [Space(3)]
    public GameObject LoadingImage;

    private bool isSelected;

    public GameObject leftControlOn;

    public bool activateAmazonBuild;

    public static bool isAmazonBuildActivated;

    public GameObject playerCoinsImage;
    public Text playerCoinsText;


    [Header("Swipe Controls")]
    private Vector2 touchOrigin;
    private Vector2 touchEnded;
    public float touchThreshold = 20f;
    public Transform menuToLerp;
    public float lerpAmountX = 1280;
    public GameObject LevelOBJ;
    /// <summary>
    /// One-based page number, kept between 1 and totalLevelIndex by the paging methods.
    /// </summary>
    public int activeLevelIndex = 1;
    public int totalLevelIndex = 4;
    public float lerpSpeed = 5f;

    public bool removeWebLinkButtons;

    public static bool isRateSystemOn;
    void Start()
    {
        // A level may have left time paused or slowed, so the menu starts at normal speed.
        Time.timeScale = 1;
        selectedLevel = 0;

        AudioManagerComponent = GetComponent<AudioManager>();


        if (soundStatus)
        {
            SoundOff.SetActive(false);
            SoundOn.SetActive(true);
        }

        else
        {
            SoundOff.SetActive(true);
            SoundOn.SetActive(false);
        }


        if (musicStatus)
        {
            MusicOff.SetActive(false);
            MusicOn.SetActive(true);
        }

        else
        {
            MusicOff.SetActive(true);
            MusicOn.SetActive(false);
        }


        // GetInt returns 0 for a missing key, so on first run the value becomes -1 and the
        // left-hand layout is the default.
        if (PlayerPrefs.GetInt("ControlLeftStatus") == 0)
        {
            PlayerPrefs.SetInt("ControlLeftStatus", -1);
        }

        if (PlayerPrefs.GetInt("ControlLeftStatus") == -1)
        {
            leftControlOn.SetActive(true);
            gameplayButtonType = -1;
        }

        else if (PlayerPrefs.GetInt("ControlLeftStatus") == 1)
        {
            leftControlOn.SetActive(false);
            gameplayButtonType = 1;
        }

        MainmenuPanel.SetActive(true);
        playerCoinsText.text = "" + PlayerPrefs.GetInt("PlayerCoins");

        isSelected = false;

        isAmazonBuildActivated = activateAmazonBuild;

        if (removeWebLinkButtons)
        {
            moreGamesButton.SetActive(false);
            rateItButton.SetActive(false);

            isRateSystemOn = false;
        }

        else
        {
            rateItButton.SetActive(true);

            isRateSystemOn = true;
        }


        

    }

    void Update()
    {

        // Copied every frame as well as in Start, so changing the inspector flag while running
        // takes effect.
        isAmazonBuildActivated = activateAmazonBuild;


        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];

            if (t.phase == TouchPhase.Began)
            {
                touchOrigin = t.position;
            }
            else if (t.phase == TouchPhase.Ended)
            {
                touchEnded = t.position;


                // Only the first touch is read. With a threshold of 20 and a start at x 500,
                // ending at 470 gives 490 < 500 and moves to the next page; ending at 490 does
                // nothing.
                if (touchEnded.x + touchThreshold < touchOrigin.x)
                {
                    NextLevelCanvas();
                }


                if (touchEnded.x - touchThreshold > touchOrigin.x)
                {
                    PreviousLevelCanvas();
                }

            }
        }

        // Page 3 with lerpAmountX 1280 targets x -2560, and page 1 targets 0.
        float moveLevelPositionX = -1 * (lerpAmountX * (activeLevelIndex - 1));

        // Each frame covers lerpSpeed times deltaTime of the remaining gap, e.g. 5 × 0.016 = 8%,
        // so the strip eases in without overshooting. This runs even while level select is hidden.
        menuToLerp.localPosition = Vector2.Lerp(menuToLerp.localPosition, new Vector2(moveLevelPositionX, menuToLerp.localPosition.y),
            lerpSpeed * Time.deltaTime);
    }

    public void NextLevelCanvas()
    {
        if (activeLevelIndex >= totalLevelIndex)
        {
            return;
        }

        // With 4 pages, moving from page 3 to 4 hides the next button. At page 4 the early return
        // stops further moves.
        if (activeLevelIndex >= (totalLevelIndex - 1))
        {
            nextButton.SetActive(false);
        }

        else
        {
            nextButton.SetActive(true);
            previousButton.SetActive(true);
        }

        activeLevelIndex++;
    }

    public void PreviousLevelCanvas()
    {
        if (activeLevelIndex <= 1)
        {
            return;
        }

        // Mirrors NextLevelCanvas: moving from page 2 to 1 hides the previous button.
        if (activeLevelIndex <= 2)
        {
            previousButton.SetActive(false);
        }

        else
        {
            previousButton.SetActive(true);
            nextButton.SetActive(true);
        }

        activeLevelIndex--;
    }

    public void SelectLevel(int levelNo)
    {
        // Blocks repeated taps from starting a second load. Only Start clears it, when the menu
        // scene loads again.
        if (!isSelected)
        {
            isSelected = true;
            LoadingImage.SetActive(true);
            playerCoinsText.gameObject.SetActive(false);


            // Without a completed tutorial, Tutorial loads the last scene instead and
            // selectedLevel stays 0. The start event below is still logged for levelNo.
            if (PlayerPrefs.GetInt("isTutorialCompleted") == 1)
            {
                selectedLevel = levelNo;
                SceneManager.LoadSceneAsync(levelNo);
            }

            else
            {
                Tutorial();
            }

            if (levelNo > 9)
            {
                GoogleAnalyticsV4.instance.LogEvent("Mission Status " + levelNo, "Start", "status", 1);

                UnityEngine.Analytics.Analytics.CustomEvent("Mission Status ", new Dictionary<string, object>()
                    {
                        {"Start ", levelNo }
                    });
                

                

            }
            else if (levelNo <= 9)
            {
                GoogleAnalyticsV4.instance.LogEvent("Mission Status 0" + levelNo, "Start", "status", 1);

                UnityEngine.Analytics.Analytics.CustomEvent("Mission Status 0", new Dictionary<string, object>()
                    {
                        {"Start ", levelNo }
                    });

            }

        }

        
    }


    public void LoadMainmenu()
    {
        // These statics would otherwise keep their values from the last level.
        LevelCompletion.isLevelCompleted = false;
        Gameover.isGameover = false;
        AudioManagerComponent.ButtonTapSound();

        LevelSelectPanel.SetActive(false);
        upgradesPanel.SetActive(false);

        MainmenuPanel.SetActive(true);

        ExitPanel.SetActive(false);
        settingsPanel.SetActive(false);
        playerCoinsText.gameObject.SetActive(true);

        LevelOBJ.SetActive(false);
    }

    public void LoadLevelSelection()
    {
        AudioManagerComponent.ButtonTapSound();

        LevelSelectPanel.SetActive(true);
        upgradesPanel.SetActive(false);

        MainmenuPanel.SetActive(false);

        ExitPanel.SetActive(false);

        LevelOBJ.SetActive(true);
    }

    public void Tutorial()
    {
        // Resets both flags so the tutorial scene, at the last build index, starts over.
        PlayerPrefs.SetInt("proceedTutorial", 0);
        PlayerPrefs.SetInt("isTutorialCompleted", 0);

        SceneManager.LoadScene(SceneManager.sceneCountInBuildSettings - 1);
    }

    public void Settings()
    {
        MainmenuPanel.SetActive(false);
        settingsPanel.SetActive(true);
    }

    public void LeftControls()
    {
        // Flips between -1 and 1 and saves the choice; any other value is left alone.
        if (gameplayButtonType == 1)
        {
            leftControlOn.SetActive(true);
            gameplayButtonType = -1;
            PlayerPrefs.SetInt("ControlLeftStatus", -1);
        }
        else if (gameplayButtonType == -1)
        {
            leftControlOn.SetActive(false);
            gameplayButtonType = 1;
            PlayerPrefs.SetInt("ControlLeftStatus", 1);
        }
    }


    public void ExitGame()
    {
        settingsPanel.SetActive(false);
        upgradesPanel.SetActive(false);
        LevelSelectPanel.SetActive(false);
        MainmenuPanel.SetActive(false);
        ExitPanel.SetActive(true);
    }


    public void rateIt()
    {
        AudioManagerComponent.ButtonTapSound();

        if (activateAmazonBuild)
        {
            Application.OpenURL("");
        }

        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.cover.fire.shooter&hl=en");
        }


    }

    public void MoreGames()
    {
        AudioManagerComponent.ButtonTapSound();

        if (activateAmazonBuild)
        {
            Application.OpenURL("");
        }

        else
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Games&hl=en");
        }

        
    }


    public void UpdateCoinsText()
    {
        playerCoinsText.text = "" + PlayerPrefs.GetInt("PlayerCoins");
    }



    public void Music()
    {
        // Flipped before the branches, so BackgroundMusic and the button sounds run after the new
        // state is set.
        musicStatus = !musicStatus;

        if (musicStatus)
        {
            AudioManagerComponent.OnButtonSound();
            MusicOff.SetActive(false);
            MusicOn.SetActive(true);

            BGMusicComponent.BackgroundMusic();
        }

        else
        {
            MusicOff.SetActive(true);
            MusicOn.SetActive(false);

            AudioManagerComponent.OffButtonSound();

            BGMusicComponent.BackgroundMusic();
        }
    }

    public void Sound()
    {
        soundStatus = !soundStatus;

        if (soundStatus)
        {
            AudioManagerComponent.OnButtonSound();

            SoundOff.SetActive(false);
            SoundOn.SetActive(true);
        }

        else
        {
            SoundOff.SetActive(true);
            SoundOn.SetActive(false);

            AudioManagerComponent.OffButtonSound();

        }
    }

}
