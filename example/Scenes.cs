/*
 * Builds every scene in code and registers them by build index: the menu at 0 and Level(i) for 1
 * to 31. Make creates, parents and activates a GameObject, and the other helpers add one component
 * on top. Menu wires Mainmenu's panels and the 31 level buttons into LevelsUnlocker. Level builds
 * the managers, control buttons, panels, player, gun, camera and one enemy. The tutorial parts
 * exist only in scene 31, which also has no rate panel.
 */
using System;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The build settings and the scenes, built in code as the Unity editor would have saved them:
/// 0 the main menu, 1 to 30 the levels, 31 the tutorial. Inspector values are set here, before
/// Awake. Missing art is a blank texture with a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// This is the tutorial's build index and also the highest level index, so Register takes the
    /// level count from it.
    /// </summary>
    public const int TutorialScene = 31;

    public static void Register()
    {
        // Range(1, 31) yields 1 to 31, giving 32 builders with Menu at index 0. Each lambda
        // captures its own Select parameter, so Level gets the right number.
        EngineHost.SetScenes(new Action[] { Menu }.Concat(Enumerable.Range(1, TutorialScene).Select(i => (Action)(() => Level(i)))).ToArray());
    }

    /// <summary>
    /// SetActive runs even for active objects, so a child is created inactive only when asked.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent != null)
            o.transform.parent = parent.transform;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// A default screenRect is all zeros; only the aim and shoot buttons are given an area.
    /// </summary>
    static Button MakeButton(string name, GameObject parent, Rect screenRect = default)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.screenRect = screenRect;
        return button;
    }

    static Text MakeText(string name, GameObject parent, string text, bool active = true)
    {
        var label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The five sources are children of host, each on an object named after its sound.
    /// </summary>
    static AudioManager MakeAudio(GameObject host)
    {
        var audio = host.AddComponent<AudioManager>();
        audio.ButtonTapAudio = Make("ButtonTapSound", host).AddComponent<AudioSource>();
        audio.OnButtonAudio = Make("OnButtonSound", host).AddComponent<AudioSource>();
        audio.OffButtonAudio = Make("OffButtonSound", host).AddComponent<AudioSource>();
        audio.GameoverAudio = Make("GameoverSound", host).AddComponent<AudioSource>();
        audio.LevelCompleteAudio = Make("LevelCompleteSound", host).AddComponent<AudioSource>();
        return audio;
    }

    /// <summary>
    /// BGMusic takes the AudioSource on its own object, so both sit on BG_Music.
    /// </summary>
    static BGMusic MakeMusic()
    {
        var music = Make("BG_Music");
        music.AddComponent<AudioSource>();
        return music.AddComponent<BGMusic>();
    }

    static void Menu()
    {
        var host = Make("Mainmenu");
        var menu = host.AddComponent<Mainmenu>();
        MakeAudio(host);
        var unlocker = host.AddComponent<LevelsUnlocker>();

        menu.MainmenuPanel = Make("MainmenuPanel");
        MakeButton("PlayButton", menu.MainmenuPanel);
        MakeButton("TutorialButton", menu.MainmenuPanel);
        MakeButton("SettingsButton", menu.MainmenuPanel);
        menu.moreGamesButton = MakeButton("MoreGamesButton", menu.MainmenuPanel).gameObject;
        menu.rateItButton = MakeButton("RateItButton", menu.MainmenuPanel).gameObject;
        // The panels start inactive and unparented, as top-level objects.
        menu.upgradesPanel = Make("UpgradesPanel", null, false);
        menu.ExitPanel = Make("ExitPanel", null, false);
        MakeText("ExitText", menu.ExitPanel, "Do you want to quit?");

        menu.settingsPanel = Make("SettingsPanel", null, false);
        menu.SoundOn = Make("SoundOn", menu.settingsPanel);
        menu.SoundOff = Make("SoundOff", menu.settingsPanel);
        menu.MusicOn = Make("MusicOn", menu.settingsPanel);
        menu.MusicOff = Make("MusicOff", menu.settingsPanel);
        menu.leftControlOn = Make("LeftControlOn", menu.settingsPanel);

        menu.LevelSelectPanel = Make("LevelSelectPanel", null, false);
        menu.nextButton = MakeButton("NextPageButton", menu.LevelSelectPanel).gameObject;
        menu.previousButton = MakeButton("PreviousPageButton", menu.LevelSelectPanel).gameObject;
        // The previous-page button starts hidden.
        menu.previousButton.SetActive(false);
        menu.LevelOBJ = Make("LevelOBJ", null, false);
        var pages = Make("LevelPages", menu.LevelOBJ);
        menu.menuToLerp = pages.transform;
        // One button for each of the 31 levels, each with an Unlocked and a Locked child.
        // LevelsUnlocker receives them in level order.
        for (int i = 1; i <= 31; i++)
        {
            var level = MakeButton("Level" + i, pages);
            Make("Unlocked", level.gameObject);
            Make("Locked", level.gameObject);
            unlocker.LevelList.Add(level);
        }

        menu.LoadingImage = Make("LoadingImage", null, false);
        menu.playerCoinsImage = Make("PlayerCoinsImage");
        menu.playerCoinsText = MakeText("PlayerCoinsText", menu.playerCoinsImage, "0");
        menu.BGMusicComponent = MakeMusic();

        // These three objects exist only in the menu scene.
        Make("AdsMobMangr").AddComponent<AdsMobMangr>();
        Make("GoogleAnalyticsV4").AddComponent<GoogleAnalyticsV4>();
        Make("GooglePlayGameServiceScript").AddComponent<GooglePlayGameServiceScript>();
    }

    static void Level(int index)
    {
        var manager = Make("GameManager");
        var completion = manager.AddComponent<LevelCompletion>();
        var gameover = manager.AddComponent<Gameover>();
        MakeAudio(manager);
        manager.AddComponent<Reward>();
        manager.AddComponent<CoinCollector>();

        var canvas = Make("ControlCanvas");
        canvas.AddComponent<ControllsHandler>();
        MakeButton("AimButton", canvas, new Rect(1400, 150, 200, 200));
        MakeButton("ShootButton", canvas, new Rect(1650, 150, 200, 200));
        // Both components share one canvas.
        completion.ControlCanvas = gameover.ControlCanvas = canvas;

        completion.CompletePanel = Make("CompletePanel", null, false);
        MakeText("CompleteText", completion.CompletePanel, "Level Complete");
        MakeButton("NextLevelButton", completion.CompletePanel);
        gameover.gameoverPanel = Make("GameoverPanel", null, false);
        gameover.rewardText = MakeText("RewardText", gameover.gameoverPanel, "");
        gameover.rewardButton = MakeButton("RewardButton", gameover.gameoverPanel);
        gameover.rewardedMsgText = MakeText("RewardedMsgText", null, "", false);

        // The rate panel appears in every level except the tutorial. Its buttons carry an
        // EventTrigger, which the click command looks for.
        if (index != TutorialScene)
        {
            var rate = Make("RateItPanel");
            MakeText("RateText", rate, "Enjoying the game? Rate it!");
            MakeButton("RateUsButton", rate).gameObject.AddComponent<EventTrigger>();
            MakeButton("RateLaterButton", rate).gameObject.AddComponent<EventTrigger>();
        }
        MakeMusic();

        var player = Make("Player");
        // The tags decide what a death means in CharacterMotor.OnDead: game over for the player, a
        // level check for the enemy.
        player.tag = "Player";
        var motor = player.AddComponent<CharacterMotor>();
        player.AddComponent<CharacterHealth>();
        player.AddComponent<MovementList>();
        player.AddComponent<MobileController>();
        player.AddComponent<Animator>();
        player.AddComponent<SphereCollider>().radius = 1;
        var gunObject = Make("Gun", player);
        // The gun sits 1.4 m up, slightly right of and ahead of the player's origin.
        gunObject.transform.localPosition = new Vector3(0.3f, 1.4f, 0.5f);
        motor.Gun = gunObject.AddComponent<Gun>();
        motor.Gun.Name = "Rifle";
        motor.Gun.fireRateUpgrade = new[] { 1, 2, 3 };
        motor.Gun.damageUpgrade = new[] { 5, 10, 20 };
        gunObject.AddComponent<LineRenderer>().material = new Material { name = "Laser" };
        // The bullet starts as an inactive template object.
        motor.Gun.Bullet = Make("Bullet", null, false);
        motor.Gun.Bullet.AddComponent<Projectile>();

        var cameraObject = Make("Main Camera");
        // The MainCamera tag is what lets Camera.main, used by Show, find this camera.
        cameraObject.tag = "MainCamera";
        // This equals the Default camera state: pivot (0, 1.5, 0) plus offset (0.7, 0.3, -3) gives
        // (0.7, 1.8, -3) from the player at the origin.
        cameraObject.transform.position = new Vector3(0.7f, 1.8f, -3);
        cameraObject.AddComponent<Camera>();
        var view = cameraObject.AddComponent<ThirdPersonCamera>();
        view.Target = motor;
        view.target = player.transform;
        view.orangeCrosshair = new Texture("OrangeCrosshair");
        view.redCrosshair = new Texture("RedCrosshair");
        // Mask 1 selects layer 0 only.
        view.CrosshairlayerMask = 1;

        var enemy = Make("Enemy");
        enemy.tag = "Enemy";
        enemy.transform.position = new Vector3(0, 1, 20);
        enemy.AddComponent<CharacterMotor>();
        var health = enemy.AddComponent<CharacterHealth>();
        // With 50 health, one "hit Enemy 50" kills this only enemy, so the level completes.
        health.Health = health.MaxHealth = 50;
        enemy.AddComponent<SphereCollider>().radius = 1;

        Make("EventSystem").AddComponent<EventSystem>();

        if (index == TutorialScene)
        {
            var tutorial = Make("Tutorial").AddComponent<Tutorial>();
            string[] parts = { "Welcome to training.", "Hold the aim button to aim.", "Hold the shoot button to fire.", "Drag on the screen to turn the camera.", "Shoot the enemy to finish." };
            // One inactive part per text, each a child of the Tutorial object.
            tutorial.tutorialParts = parts.Select((text, i) => Make("TutorialPart" + i, tutorial.gameObject, false)).ToArray();
            for (int i = 0; i < parts.Length; i++)
            {
                MakeText("TutorialText" + i, tutorial.tutorialParts[i], parts[i]);
                // Part 3, the camera-drag step, is the only part with no next button.
                if (i != 3)
                    MakeButton("TutorialNextButton" + i, tutorial.tutorialParts[i]);
            }
        }
    }
}
