/*
 * Runs the end of a level. ActivateLevelCompletePanel adds to the shared turns counter, hides the
 * controls, fades out the background music, updates coins and counts a rating attempt. It then
 * marks the level complete, saves progress through UnlockNextLevel, fires achievements at build
 * indices 5, 10, 20 and 30, and calls activateLevelComplete after 2.8 seconds. That method shows
 * the completion panel, then either the rate panel or an interstitial ad, and logs a pass event.
 * LoadNextLevel picks the following scene. The last scene in the build settings, which
 * Mainmenu.Tutorial loads, has no rate panel and is skipped by the rating setup and count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class LevelCompletion : MonoBehaviour {

    public static int remainingHits;

    Reward rewardComponent;

    public GameObject ControlCanvas;

    public GameObject CompletePanel;

    AudioSource BGMusicComponent;

    /// <summary>
    /// Cached copy of the saved "LevelState" progress, read again on each UnlockNextLevel call.
    /// </summary>
    int LevelState;

    int playerScore;

    AudioManager AudioManagerComponent;

    /// <summary>
    /// Static and read by Gameover to ignore deaths. Start and Mainmenu.LoadMainmenu reset it
    /// because statics survive scene loads.
    /// </summary>
    public static bool isLevelCompleted = false;

    GameObject RateItPanel;

    [Space(3)]
    Button rateUsButton;

    Button rateLaterButton;

    public static int switchapplovin;

    /// <summary>
    /// Shared with Gameover and never reset, so it counts both completions and
    /// deaths for the whole session.
    /// </summary>
    public static int turns;
    // Use this for initialization
    void Awake()
    {
        // GameObject.Find sees only active objects, so the rate panel must be active when the
        // scene loads. It is hidden only after its buttons have been found.
        if (SceneManager.GetActiveScene().buildIndex != SceneManager.sceneCountInBuildSettings - 1)
        {
            RateItPanel = GameObject.Find("RateItPanel");
            rateUsButton = GameObject.Find("RateUsButton").GetComponent<Button>();
            rateLaterButton = GameObject.Find("RateLaterButton").GetComponent<Button>();
            RateItPanel.SetActive(false);
        }
        
        BGMusicComponent = GameObject.Find("BG_Music").GetComponent<AudioSource>();
    }

    void Start()
    {
       
        AudioManagerComponent = GetComponent<AudioManager>();
        rewardComponent = GetComponent<Reward>();
        isLevelCompleted = false;

        if (SceneManager.GetActiveScene().buildIndex != SceneManager.sceneCountInBuildSettings - 1)
        {
            // Both buttons need an EventTrigger component, and their PointerClick entries are
            // added here at runtime.
            EventTrigger rateItButtonEventTrigger = rateUsButton.GetComponent<EventTrigger>();
            EventTrigger rateLaterButtonEventTrigger = rateLaterButton.GetComponent<EventTrigger>();

            EventTrigger.Entry rateItClick = new EventTrigger.Entry();
            rateItClick.eventID = EventTriggerType.PointerClick;

            rateItClick.callback.AddListener((data) => { RateIt((PointerEventData)data); });

            EventTrigger.Entry rateLaterClick = new EventTrigger.Entry();
            rateLaterClick.eventID = EventTriggerType.PointerClick;
            rateLaterClick.callback.AddListener((data) => { RateLater((PointerEventData)data); });

            rateItButtonEventTrigger.triggers.Add(rateItClick);
            rateLaterButtonEventTrigger.triggers.Add(rateLaterClick);
        }
        
    }

    public void RateIt(PointerEventData data)
    {

        


        // Saving isRated as 1 makes activateLevelComplete stop offering the rate panel in later
        // levels and sessions.
        Mainmenu.rateAttemptStatus = 0;
        RateItPanel.SetActive(false);
        ControlCanvas.SetActive(false);
        PlayerPrefs.SetInt("isRated", 1);

        if (Mainmenu.isAmazonBuildActivated)
        {
            Application.OpenURL(" ");
        }

        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplegames.cover.fire.shooter&hl=en");
        }
        
    }

    public void RateLater(PointerEventData data)
    {
        // Raises the number of counted completions needed before the panel returns, from 3 to 5.
        // activateLevelComplete already reset the count to 0 before showing the panel. The static
        // value lasts until the app closes.
        Mainmenu.rateTargetAttempt = 5;
        RateItPanel.SetActive(false);
        ControlCanvas.SetActive(false);
       

    }

    public void ActivateLevelCompletePanel()
    {
        turns++;

        ControlCanvas.SetActive(false);
        StartCoroutine(FadeOut());

        GetComponent<CoinCollector>().updateCoinsAtLevelComplete();
        GameObject.FindGameObjectWithTag("Player").GetComponent<MobileController>().Shoot_PressedUp();

        // A completion counts toward the rate prompt only once the saved sessionNo is at least 1.
        if (PlayerPrefs.GetInt("sessionNo") >= 1)
        {
            if (SceneManager.GetActiveScene().buildIndex != SceneManager.sceneCountInBuildSettings - 1)
            {
                Mainmenu.rateAttemptStatus++;
            }
        }
        
        // Set before the 2.8-second delay so Gameover ignores a death while the panel is pending.
        isLevelCompleted = true;
        AudioManagerComponent.LevelCompleteSound();
        UnlockNextLevel();

        if(SceneManager.GetActiveScene().buildIndex == 5)
        {
            GooglePlayGameServiceScript.Instance.fifthUnlocked();
        }


        if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            GooglePlayGameServiceScript.Instance.TenthUnlocked();
        }

        if (SceneManager.GetActiveScene().buildIndex == 20)
        {
            GooglePlayGameServiceScript.Instance.tweenthUnlocked();
        }

        if (SceneManager.GetActiveScene().buildIndex == 30)
        {
            GooglePlayGameServiceScript.Instance.thirthUnlocked();
        }

        Invoke("activateLevelComplete", 2.8f);

    }

    public IEnumerator FadeOut()
    {
        float startVolume = BGMusicComponent.volume;

        while (BGMusicComponent.volume > 0)
        {
            // Each frame removes startVolume times deltaTime divided by 0.1, so the fade takes
            // about 0.1 seconds. Starting from 0.5 at 0.02 s per frame, 0.1 is removed each frame
            // and silence comes after five frames.
            BGMusicComponent.volume -= startVolume * Time.deltaTime / 0.1f;

            yield return null;
        }

        BGMusicComponent.Stop();
        // The volume is restored after stopping so the next play starts at the original level.
        BGMusicComponent.volume = startVolume;
    }

    void ShowRatePanel()
    {
        RateItPanel.SetActive(true);
    }

    void activateLevelComplete()
    {
        CompletePanel.SetActive(true);
        // If the rate system is off, the game is already rated, or this is the first session
        // (sessionNo 0), an ad is shown. Otherwise the rate panel appears once attempts reach the
        // target, e.g. on the third counted completion with a target of 3, and the count is reset.
        if (Mainmenu.isRateSystemOn)
        {
            if (PlayerPrefs.GetInt("isRated") == 0)
            {
                if (PlayerPrefs.GetInt("sessionNo") == 0)
                {
                    Invoke("LoadAd", 1f);
                }
                else
                {
                    if (Mainmenu.rateAttemptStatus >= Mainmenu.rateTargetAttempt)
                    {
                        Mainmenu.rateAttemptStatus = 0;
                        Invoke("ShowRatePanel", 0.5f);
                    }

                    else
                    {
                        Invoke("LoadAd", 1f);
                    }
                }
                
            }

            else if (PlayerPrefs.GetInt("isRated") == 1)
            {
                Invoke("LoadAd", 1f);
            }
        }

        else
        {
            Invoke("LoadAd", 1f);
        }


        if (SceneManager.GetActiveScene().buildIndex > 9)
        {
            GoogleAnalyticsV4.instance.LogEvent("Mission Status " + SceneManager.GetActiveScene().buildIndex, "Pass", "status", 1);


            UnityEngine.Analytics.Analytics.CustomEvent("Mission Status ", new Dictionary<string, object>()
                {
                    {"Pass ", SceneManager.GetActiveScene().buildIndex }
                });

        }
        else if (SceneManager.GetActiveScene().buildIndex <= 9)
        {
            GoogleAnalyticsV4.instance.LogEvent("Mission Status 0" + SceneManager.GetActiveScene().buildIndex, "Pass", "status", 1);


            UnityEngine.Analytics.Analytics.CustomEvent("Mission Status 0", new Dictionary<string, object>()
                {
                    {"Pass ", SceneManager.GetActiveScene().buildIndex }
                });
        }


    }

    void LoadAd() //ad display
    {
        // Turns 3, 6, 9 and so on use the first ad call, and every other count uses
        // ShowInterstitial. turns also grows on deaths, so a death shifts this pattern.
        if(turns>1 && turns%3==0)
        {
            AdsMobMangr.Instance.showApplovininterstitial();
        }

        else
        {
            AdsMobMangr.Instance.ShowInterstitial();
        }

        // Logged every time LoadAd runs.
        GoogleAnalyticsV4.instance.LogEvent("Ad Watched", "Complete Panel", "placement", 1);
    }



    public void LoadNextLevel()
    {
        
        AudioManagerComponent.ButtonTapSound();


        // With N scenes, a level below N-2 goes to the next index, the last scene N-1 reloads
        // itself, and index N-2 returns to scene 0. With N = 32, level 29 loads 30 and level 30
        // loads 0.
        if (SceneManager.GetActiveScene().buildIndex < SceneManager.sceneCountInBuildSettings - 2)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else if (SceneManager.GetActiveScene().buildIndex == SceneManager.sceneCountInBuildSettings - 1)
        {
            SceneManager.LoadScene(SceneManager.sceneCountInBuildSettings - 1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }

        // LoadScene takes effect on the next frame, so the active scene here is still the finished
        // level. "next" is logged for that level and "start" for index + 1.
        if (SceneManager.GetActiveScene().buildIndex > 9)
        {
            GoogleAnalyticsV4.instance.LogEvent("Mission Status " + SceneManager.GetActiveScene().buildIndex, "next", "status", 1);

            UnityEngine.Analytics.Analytics.CustomEvent("Mission Status ", new Dictionary<string, object>()
            {
                {"Next ", SceneManager.GetActiveScene().buildIndex }
            });

        }
        else if (SceneManager.GetActiveScene().buildIndex <= 9)
        {
            GoogleAnalyticsV4.instance.LogEvent("Mission Status 0" + SceneManager.GetActiveScene().buildIndex, "next", "status", 1);


            UnityEngine.Analytics.Analytics.CustomEvent("Mission Status 0", new Dictionary<string, object>()
            {
                {"Next ", SceneManager.GetActiveScene().buildIndex }
            });

        }



        // The start event is logged only when index + 1 is a level and not the last scene.
        if (SceneManager.GetActiveScene().buildIndex + 1 <= SceneManager.sceneCountInBuildSettings - 2)
        {
            if (SceneManager.GetActiveScene().buildIndex + 1 > 9)
            {
                GoogleAnalyticsV4.instance.LogEvent("Mission Status " + (SceneManager.GetActiveScene().buildIndex + 1), "start", "status", 1);


                UnityEngine.Analytics.Analytics.CustomEvent("Mission Status ", new Dictionary<string, object>()
                {
                    {"Start ", SceneManager.GetActiveScene().buildIndex + 1 }
                });

            }
            else if (SceneManager.GetActiveScene().buildIndex + 1 <= 9)
            {
                GoogleAnalyticsV4.instance.LogEvent("Mission Status 0" + (SceneManager.GetActiveScene().buildIndex + 1), "start", "status", 1);

                UnityEngine.Analytics.Analytics.CustomEvent("Mission Status 0", new Dictionary<string, object>()
                {
                    {"Start ", SceneManager.GetActiveScene().buildIndex + 1 }
                });

            }

        }

        



    }

    public void UnlockNextLevel()
    {
        // GetInt returns 0 when "LevelState" has never been saved.
        LevelState = PlayerPrefs.GetInt("LevelState");
        if (SceneManager.GetActiveScene().buildIndex > LevelState)
        {
            // Saves the current build index when it is higher than the stored one and below 31.
            // With 4 stored, finishing scene 6 saves 6, while finishing scene 3 changes nothing.
            for (int i = LevelState; i < 31; i++)
            {
                if (SceneManager.GetActiveScene().buildIndex == i)
                {
                    PlayerPrefs.SetInt("LevelState", i);
                    break;
                }
            }
        }
    }
}
