/*
 * Drives the main menu through the example's commands and checks what its start and its buttons
 * do: the sound, music and control-side toggles, the saved coins and level locks, level pages and
 * swipes, panel changes, level choice with the tutorial first, the tutorial's parts, and store
 * links. Results are read from Mainmenu's fields and statics, the menu's objects and the saved
 * prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Looked up on each use, so it is always the menu of the latest launch.
    /// </summary>
    Mainmenu Menu { get { return Find<Mainmenu>(); } }

    [Fact]
    public void MenuStartRestoresTogglesCoinsLinksAndLevelLocks()
    {
        // The prefs and soundStatus are set before the relaunch so that the menu's start reads
        // them.
        Pref("ControlLeftStatus", 1);
        Pref("PlayerCoins", 250);
        Pref("LevelState", 3);
        Mainmenu.soundStatus = false;
        Launch();

        Assert.True(Menu.SoundOff.activeSelf && !Menu.SoundOn.activeSelf);
        Assert.True(Menu.MusicOn.activeSelf && !Menu.MusicOff.activeSelf);
        Assert.False(Menu.leftControlOn.activeSelf);
        Assert.Equal(1, Mainmenu.gameplayButtonType);
        Assert.Equal("250", Menu.playerCoinsText.text);
        Assert.True(Menu.rateItButton.activeSelf && Mainmenu.isRateSystemOn);
        var levels = Find<LevelsUnlocker>().LevelList;
        // LevelState 3 unlocks buttons 1 to 3, each showing child 0; buttons 4 onward stay locked
        // and show child 1.
        Assert.All(levels.Skip(1).Take(3), b => Assert.True(b.interactable && b.transform.GetChild(0).gameObject.activeSelf));
        Assert.All(levels.Skip(4), b => Assert.True(!b.interactable && b.transform.GetChild(1).gameObject.activeSelf));

        // Launch(false) lets removeWebLinkButtons be set before the first frame, in which the
        // menu's start hides the rate and more-games buttons and turns the rate system off.
        Launch(false);
        Menu.removeWebLinkButtons = true;
        Run("frames 1");
        Assert.False(Menu.rateItButton.activeSelf || Menu.moreGamesButton.activeSelf || Mainmenu.isRateSystemOn);
    }

    [Fact]
    public void FreshInstallStoresLeftControlsAndLocksEveryLevelButTheFirst()
    {
        // A fresh install stores -1, which GetInt's default of 0 could not give, and starts with
        // left controls on.
        Assert.Equal(-1, Pref("ControlLeftStatus"));
        Assert.Equal(-1, Mainmenu.gameplayButtonType);
        Assert.True(Menu.leftControlOn.activeSelf);
        var levels = Find<LevelsUnlocker>().LevelList;
        Assert.True(levels[0].interactable);
        Assert.All(levels.Skip(1), b => Assert.False(b.interactable));
    }

    [Fact]
    public void SoundAndMusicTogglesSwitchObjectsSoundsAndMusic()
    {
        // Sound starts on, so the first call turns it off and the second turns it back on with
        // OnButtonSound; turning it off again plays nothing.
        Assert.Contains("play OnButtonSound", Run("call Mainmenu Sound", "call Mainmenu Sound"));
        Assert.True(Mainmenu.soundStatus && Menu.SoundOn.activeSelf);
        Assert.DoesNotContain("play", Run("call Mainmenu Sound"));
        Assert.True(Menu.SoundOff.activeSelf && !Menu.SoundOn.activeSelf);
        Run("call Mainmenu Sound");

        // Turning music off still plays OffButtonSound, as sound is on, and stops BG_Music;
        // turning it on plays both, and with musicStatus false a level starts without music.
        var off = Run("call Mainmenu Music");
        Assert.Contains("play OffButtonSound", off);
        Assert.Contains("stop BG_Music", off);
        Assert.True(Menu.MusicOff.activeSelf && !Menu.MusicOn.activeSelf);
        var on = Run("call Mainmenu Music");
        Assert.Contains("play OnButtonSound", on);
        Assert.Contains("play BG_Music", on);
        Assert.True(Menu.MusicOn.activeSelf);

        Mainmenu.musicStatus = false;
        Assert.DoesNotContain("play BG_Music", Run("scene 1", "frames 1"));
    }

    [Fact]
    public void ControlSideToggleIsStoredAndReadBackAtTheNextStart()
    {
        Run("call Mainmenu LeftControls");
        Assert.Equal(1, Pref("ControlLeftStatus"));
        Assert.False(Menu.leftControlOn.activeSelf);
        Launch();
        Assert.Equal(1, Mainmenu.gameplayButtonType);
        Run("call Mainmenu LeftControls");
        Assert.Equal(-1, Pref("ControlLeftStatus"));
        Assert.True(Menu.leftControlOn.activeSelf);
    }

    [Fact]
    public void LevelPagesMoveBetweenOneAndFourWithTheEndButtonsHidden()
    {
        // A 10-pixel swipe leaves the page, while a 100-pixel one to the left moves it and, after
        // 30 frames, slides the pages past x -1200. Next stops at page 4 and hides there, a swipe
        // right goes back one, and Previous stops at 1.
        Run("call Mainmenu LoadLevelSelection", "touch 0 Began 1000 500", "frames 1", "touch 0 Ended 990 500", "frames 1");
        Assert.Equal(1, Menu.activeLevelIndex);
        Run("touch 0 Began 1000 500", "frames 1", "touch 0 Ended 900 500", "frames 30");
        Assert.Equal(2, Menu.activeLevelIndex);
        Assert.True(Menu.menuToLerp.localPosition.x < -1200);
        Run("call Mainmenu NextLevelCanvas", "call Mainmenu NextLevelCanvas", "call Mainmenu NextLevelCanvas");
        Assert.Equal(4, Menu.activeLevelIndex);
        Assert.False(Menu.nextButton.activeSelf);
        Run("touch 0 Began 900 500", "frames 1", "touch 0 Ended 1000 500", "frames 1");
        Assert.Equal(3, Menu.activeLevelIndex);
        Assert.True(Menu.nextButton.activeSelf && Menu.previousButton.activeSelf);
        Run("call Mainmenu PreviousLevelCanvas", "call Mainmenu PreviousLevelCanvas", "call Mainmenu PreviousLevelCanvas");
        Assert.Equal(1, Menu.activeLevelIndex);
        Assert.False(Menu.previousButton.activeSelf);
    }

    [Fact]
    public void MenuPanelsSwitch()
    {
        Assert.Contains("play ButtonTapSound", Run("call Mainmenu LoadLevelSelection"));
        Assert.True(Menu.LevelSelectPanel.activeSelf && Menu.LevelOBJ.activeSelf && !Menu.MainmenuPanel.activeSelf);
        Run("call Mainmenu LoadMainmenu");
        Assert.True(Menu.MainmenuPanel.activeSelf && !Menu.LevelSelectPanel.activeSelf && !Menu.LevelOBJ.activeSelf);
        Run("call Mainmenu Settings");
        Assert.True(Menu.settingsPanel.activeSelf && !Menu.MainmenuPanel.activeSelf);
        Run("call Mainmenu ExitGame");
        Assert.True(Menu.ExitPanel.activeSelf && !Menu.settingsPanel.activeSelf && !Menu.MainmenuPanel.activeSelf);
    }

    [Fact]
    public void LevelChoiceGoesToTheTutorialUntilItIsCompletedAndOnlyOnce()
    {
        // Before the tutorial is completed a level choice loads the tutorial scene 31 while
        // logging the chosen level's start, and a second choice prints nothing; once completed,
        // level 12 loads scene 12.
        var first = Run("call Mainmenu SelectLevel 4");
        Assert.Contains("load scene 31", first);
        Assert.Contains("\"Mission Status 04\" Start", first);
        Assert.True(Menu.LoadingImage.activeSelf && !Menu.playerCoinsText.gameObject.activeSelf);
        Assert.Equal("", Run("call Mainmenu SelectLevel 5"));

        Pref("isTutorialCompleted", 1);
        Launch();
        var chosen = Run("call Mainmenu SelectLevel 12", "frames 1", "show");
        Assert.Contains("\"Mission Status 12\" Start", chosen);
        Assert.Contains("scene 12", chosen);
        Assert.Equal(12, Mainmenu.selectedLevel);
    }

    [Fact]
    public void TutorialResetsItsPrefsAndAdvancesToCompletion()
    {
        Pref("isTutorialCompleted", 1);
        Pref("proceedTutorial", 1);
        // Tutorial sets isTutorialCompleted back to 0 and starts at part 0, where a drag doesn't
        // turn the camera; in part 3 a drag moves on to part 4 by itself, and only leaving part 4
        // saves completion and removes it.
        Run("call Mainmenu Tutorial", "frames 1");
        Assert.Equal(0, Pref("isTutorialCompleted"));
        Assert.Equal(0, Tutorial.currentTutorialPart);
        Assert.NotNull(GameObject.Find("TutorialPart0"));

        Run("call ControllsHandler Aim_PressedDown", "touch 0 Began 1000 600", "frames 1", "touch 0 Moved 1200 600", "frames 1");
        Assert.Equal(0, Find<CoverShooter.ThirdPersonCamera>().Horizontal);
        Run("call Tutorial NextTutorialPart", "frames 1", "call Tutorial NextTutorialPart", "frames 1", "call Tutorial NextTutorialPart", "frames 1");
        Assert.Equal(3, Tutorial.currentTutorialPart);

        Run("touch 0 Began 1000 600", "frames 1", "touch 0 Moved 1200 600", "frames 2");
        Assert.Equal(4, Tutorial.currentTutorialPart);
        Assert.Equal(0, Pref("isTutorialCompleted"));
        Run("call Tutorial NextTutorialPart", "frames 1");
        Assert.Equal(1, Pref("isTutorialCompleted"));
        Assert.Null(GameObject.Find("TutorialPart4"));
    }

    [Fact]
    public void RateItAndMoreGamesOpenTheStoreOrTheAmazonBuildsEmptyUrl()
    {
        Assert.Contains("open URL \"https://play.google.com/store/apps/details?id=", Run("call Mainmenu rateIt"));
        Assert.Contains("open URL \"https://play.google.com/store/apps/developer?id=", Run("call Mainmenu MoreGames"));
        Menu.activateAmazonBuild = true;
        Assert.Contains("open URL \"\"", Run("call Mainmenu rateIt"));
        Assert.Contains("open URL \"\"", Run("call Mainmenu MoreGames"));
    }

    [Fact]
    public void CoinsTextShowsTheSavedCoins()
    {
        Pref("PlayerCoins", 420);
        Run("call Mainmenu UpdateCoinsText");
        Assert.Equal("420", Menu.playerCoinsText.text);
    }
}
