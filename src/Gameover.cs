/*
 * Runs the player's death flow in a level and the later revive. activateGameoverPanel hides the
 * controls, adds one to LevelCompletion.turns and plays a sound, then shows the game-over panel
 * one second later. One second after the panel appears, an interstitial ad is requested and a
 * failure event is logged. SetReward only raises a static flag, and the next Update of this
 * component consumes it: it resets the animator and movement state and calls RewardPlayer, which
 * revives the player on 50 health. LevelCompletion.isLevelCompleted blocks both death steps, so
 * dying after a level is won shows nothing.
 */
using System.Collections.Generic;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Gameover : MonoBehaviour {

    /// <summary>
    /// Static so other scripts can read it without a reference. Start resets it because statics
    /// keep their value across scene loads.
    /// </summary>
    public static bool isGameover = false;

    /// <summary>
    /// Raised by SetReward and cleared by Update, so a revive request is handled on a later frame
    /// and only once.
    /// </summary>
    private static bool isRewardPending;

    AudioManager AudioManagerComponent;

    Animator playerAnimator;
    CharacterMotor playerMotor;
    CharacterHealth playerHealth;

    MovementList movementList;

    private Transform player;

    public GameObject ControlCanvas;
    public GameObject gameoverPanel;

    Vector3 startplayerPos;


    public Text rewardText;
    public Text rewardedMsgText;
    public Button rewardButton;

    void Awake()
    {
        // Throws if no object is tagged Player, since FindGameObjectWithTag then returns null.
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }
	
	void Start () {

        

        playerAnimator = player.GetComponent<Animator>();
        playerMotor = player.GetComponent<CharacterMotor>();
        playerHealth = player.GetComponent<CharacterHealth>();
        movementList = player.GetComponent<MovementList>();
        AudioManagerComponent = GetComponent<AudioManager>();
        isGameover = false;
        startplayerPos = player.position;

    }

    public void activateGameoverPanel()
    {
        if (!LevelCompletion.isLevelCompleted)
        {
            // Ends any held fire input before the controls are hidden.
            GameObject.FindGameObjectWithTag("Player").GetComponent<MobileController>().Shoot_PressedUp();
            ControlCanvas.SetActive(false);
            LevelCompletion.turns++;
            isGameover = true;
            AudioManagerComponent.GameoverSound();
            // Invoke finds the method by its name string, so renaming loadGameoverPanel stops the
            // panel from appearing without any compile error.
            Invoke("loadGameoverPanel", 1f);
        }
        
    }

    void loadGameoverPanel()
    {

        // Checked again because the level can be completed during the one-second delay.
        if (!LevelCompletion.isLevelCompleted)
        {
            gameoverPanel.SetActive(true);

            Invoke("LoadAd", 1f);
            rewardText.text = "Respawn";

            // Build indices up to 9 get a zero-padded event name: index 7 logs "Mission Status
            // 07", while index 12 logs "Mission Status 12".
            if (SceneManager.GetActiveScene().buildIndex > 9)
            {
                GoogleAnalyticsV4.instance.LogEvent("Mission Status " + SceneManager.GetActiveScene().buildIndex, "Fail - Dead", "status", 1);

                UnityEngine.Analytics.Analytics.CustomEvent("Mission Status ", new Dictionary<string, object>()
                {
                    {"Fail - Dead ", SceneManager.GetActiveScene().buildIndex }
                });
            }
            else if (SceneManager.GetActiveScene().buildIndex <= 9)
            {
                GoogleAnalyticsV4.instance.LogEvent("Mission Status 0" + SceneManager.GetActiveScene().buildIndex, "Fail - Dead", "status", 1);

                UnityEngine.Analytics.Analytics.CustomEvent("Mission Status 0", new Dictionary<string, object>()
                {
                    {"Fail - Dead ", SceneManager.GetActiveScene().buildIndex }
                });
            }
        }
        
    }

    void LoadAd() //ad display
    {
        // With turns at 9 both tests pass and the first ad call is used. Turns at 6 fails the
        // threshold and turns at 10 is not a multiple of 3, so both of those use ShowInterstitial.
        if (LevelCompletion.turns >= 8 && LevelCompletion.turns % 3 == 0)
        {
            AdsMobMangr.Instance.showApplovininterstitial();
        }

        else
        {
            AdsMobMangr.Instance.ShowInterstitial();
        }
    }



    private void Update()
    {
        if (isRewardPending)
        {
            // Cleared first so the revive runs once per request.
            isRewardPending = false;
            Time.timeScale = 1;
            ControlCanvas.SetActive(true);
            gameoverPanel.SetActive(false);
            // The respawned player leaves the dead state, running and out of cover.
            playerAnimator.SetBool("IsDead", false);
            playerAnimator.SetBool("IsInCover", false);
            playerAnimator.SetBool("Run", true);
            movementList.resetVariables();
            RewardPlayer();
            rewardedMsgText.gameObject.SetActive(true);
            rewardedMsgText.text = "Player Respawned";
            Invoke("removeText", 2f);
            
            
        }
    }

    void removeText()
    {
        rewardedMsgText.gameObject.SetActive(false);
    }

    public static void SetReward()
    {
        isRewardPending = true;
    }



    //case when show Ad when user watch ad to reenter into level

    public void ShowRewardAd()
    {
        AdsMobMangr.Instance.showVideo();
    }

    public void RewardPlayer()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<MobileController>().Shoot_PressedUp();
        playerMotor.IsAlive = true;
        isGameover = false;
        // MaxHealth is set to 50 as well, so a revived player's ceiling is 50 whatever it was
        // before.
        playerHealth.Health = 50;
        playerHealth.MaxHealth = 50;
        gameoverPanel.SetActive(false);
        ControlCanvas.SetActive(true);
        Time.timeScale = 1;

        if (SceneManager.GetActiveScene().buildIndex > 9)
        {
            GoogleAnalyticsV4.instance.LogEvent("Mission Status " + SceneManager.GetActiveScene().buildIndex, "Health Rewarded", "status", 1);

        }
        else if (SceneManager.GetActiveScene().buildIndex <= 9)
        {
            GoogleAnalyticsV4.instance.LogEvent("Mission Status 0" + SceneManager.GetActiveScene().buildIndex, "Health Rewarded", "status", 1);

        }


        //give free health
    }
}
