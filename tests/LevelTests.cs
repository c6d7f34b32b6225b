using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : GameTest
{
    static GameObject Enemy { get { return GameObject.Find("Enemy"); } }
    static Gun Gun { get { return Find<Gun>(); } }
    static ThirdPersonCamera View { get { return Find<ThirdPersonCamera>(); } }
    static bool Active(string name) { return GameObject.Find(name) != null; }

    string Play(int scene, params string[] then) { return Run(new[] { "scene " + scene, "frames 1" }.Concat(then).ToArray()); }

    /// <summary>
    /// One hit of 50 kills the enemy, and 200 frames cover the 145 the complete panel waits and the
    /// 50 more before its ad, as KillingTheLastEnemyCompletesTheLevel times them.
    /// </summary>
    string Complete(int scene) { return Play(scene, "hit Enemy 50", "frames 200"); }

    [Fact]
    public void TouchDragInTheControlSideAreaTurnsTheCameraButNotOverAButton()
    {
        // A 100-pixel drag while aiming adds 10 to Horizontal; touch 1 starts on a button's
        // rectangle, so its drag adds nothing.
        Play(2, "call ControllsHandler Aim_PressedDown", "touch 0 Began 1000 600", "frames 1", "touch 0 Moved 1100 600", "frames 1");
        Assert.Equal(10, View.Horizontal, 3);
        Run("touch 1 Began 1700 200", "frames 1", "touch 1 Moved 1800 200", "frames 1");
        Assert.Equal(10, View.Horizontal, 3);

        // With gameplayButtonType 1 the sides swap: a drag from x 1500 turns nothing, while one
        // from x 500 adds 10, taking Horizontal from 10 to 20.
        Mainmenu.gameplayButtonType = 1;
        Run("touch 2 Began 1500 600", "frames 1", "touch 2 Moved 1600 600", "frames 1");
        Assert.Equal(10, View.Horizontal, 3);
        Run("touch 3 Began 500 600", "frames 1", "touch 3 Moved 600 600", "frames 1");
        Assert.Equal(20, View.Horizontal, 3);

        Run("call ThirdPersonCamera AllowAiming", "touch 3 Moved 700 600", "frames 1");
        Assert.Equal(20, View.Horizontal, 3);
        Run("call ThirdPersonCamera AllowAiming", "touch 3 Moved 800 600", "frames 1");
        Assert.True(View.Horizontal > 20);
    }

    [Fact]
    public void EachTouchIsJudgedAtItsOwnPositionAndAnAimFingerLiftedAnywhereIsReleased()
    {
        Play(2, "call ControllsHandler Aim_PressedDown", "touch 0 Began 1000 600", "frames 1", "touch 1 Began 1700 200", "frames 1", "touch 0 Moved 1100 600", "frames 1");
        Assert.Equal(10, View.Horizontal, 3);
        Run("touch 0 Moved 1200 600", "touch 1 Ended 1700 200", "frames 1");
        Assert.Equal(20, View.Horizontal, 3);

        // A finger lifted at 100,100, away from the turning area, still ends aim moving; neither a
        // touch that starts there and is dragged in, nor a drag that ends on the button at
        // 1700,200, turns the camera, so Horizontal stays 20.
        Run("touch 0 Moved 100 100", "frames 1", "touch 0 Ended 100 100", "frames 1");
        Assert.False(ThirdPersonCamera.isAimMoving);
        Run("touch 0 Began 100 100", "frames 1", "touch 0 Moved 1000 600", "frames 1");
        Assert.Equal(20, View.Horizontal, 3);

        Run("touch 0 Began 1000 600", "frames 1", "touch 0 Moved 1700 200", "frames 1", "touch 0 Ended 1700 200", "frames 1");
        Run("touch 0 Began 100 100", "frames 1", "touch 0 Moved 1000 600", "frames 1");
        Assert.Equal(20, View.Horizontal, 3);
    }

    [Fact]
    public void CameraFollowsThePlayerOnlyWhileAimingAndTheStatePicksTheFieldOfView()
    {
        Play(2, "frames 10");
        var camera = Camera.main;
        // The view is 60 at rest, 50 after 60 frames of aiming and 35 once zoomed; while aiming,
        // the player at x 5 puts the camera at x 5.7.
        Assert.Equal(60, camera.fieldOfView);
        Run("call ControllsHandler Aim_PressedDown", "frames 60");
        Assert.Equal(50, camera.fieldOfView, 1);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(5, 0, 0);
        Run("frames 1");
        Assert.Equal(5.7f, camera.transform.position.x, 1);
        Find<CharacterMotor>().IsZoomed = true;
        Run("frames 60");
        Assert.Equal(35, camera.fieldOfView, 1);
    }

    [Fact]
    public void FireTargetComesFromTheCameraRayAndStopsAtANearerSurface()
    {
        Play(2, "call ControllsHandler Aim_PressedDown", "frames 30");
        var camera = Camera.main.transform;
        // With nothing in the way the target lies 10 units along the camera's forward ray; the
        // enemy placed at z 6 pulls it to 1 unit from the enemy's position.
        Assert.True(Vector3.Distance(camera.position + camera.forward * 10, Gun.Target) < 0.01f);
        Enemy.transform.position = new Vector3(0, 1.5f, 6);
        Run("frames 1");
        Assert.Equal(1, Vector3.Distance(Enemy.transform.position, Gun.Target), 2);
    }

    [Fact]
    public void CrosshairTurnsRedOverAnEnemyAndHidesWhenTheLevelIsOver()
    {
        Play(2, "call ControllsHandler Aim_PressedDown", "frames 1");
        // One crosshair is drawn: orange at first, red 20 frames later with the enemy ahead, and
        // none once the level is over.
        Assert.Equal("OrangeCrosshair", EngineHost.Draws.Single().texture.name);
        Run("frames 20");
        Assert.Equal("RedCrosshair", EngineHost.Draws.Single().texture.name);
        Run("hit Enemy 50", "frames 1");
        Assert.Empty(EngineHost.Draws);
    }

    [Fact]
    public void HoldingShootFiresAtTheGunsRateUntilTheClipIsEmptyAndReloadRefills()
    {
        Play(1);
        Enemy.GetComponent<CharacterHealth>().Health = 1000;
        // With 1000 health the enemy outlasts the clip: 4 shots within 25 frames leave 6 of 10,
        // the clip empties at 10 shots, and 10 shots of 10 damage leave 1000 - 100 = 900.
        Run("call ControllsHandler Aim_PressedDown", "frames 20", "call MobileController Shoot_PressedDown", "frames 25");
        Assert.Equal(6, Gun.Clip);
        Run("frames 100");
        Assert.Equal(0, Gun.Clip);
        Assert.Equal(10, Reward.bulletFired);
        Assert.Equal(900, Enemy.GetComponent<CharacterHealth>().Health);
        Run("call Gun Reload");
        Assert.Equal(10, Gun.Clip);
    }

    [Fact]
    public void SavedUpgradeLevelsRaiseTheRiflesAndThePistolsRateAndDamage()
    {
        // Levels 2 and 1 give the rifle rate 11 and damage 16; the added pistol shares the rifle's
        // upgrade tables but, named Pistol, takes levels 3 and 2 from the pistol keys and gets 13
        // and 22.
        Pref("rifleFireRateStatus", 2);
        Pref("rifleDamageStatus", 1);
        Pref("pistolFireRateStatus", 3);
        Pref("pistolDamageStatus", 2);
        Play(1);
        var rifle = Gun;
        Assert.Equal((11f, 16f), (rifle.Rate, rifle.Damage));
        var pistol = new GameObject("Pistol").AddComponent<Gun>();
        pistol.Name = "Pistol";
        pistol.fireRateUpgrade = rifle.fireRateUpgrade;
        pistol.damageUpgrade = rifle.damageUpgrade;
        Run("frames 1");
        Assert.Equal((13f, 22f), (pistol.Rate, pistol.Damage));
    }

    [Fact]
    public void ProjectileFliesToItsTargetBeforeTheHitLands()
    {
        // Damage lands when the bullet arrives: two frames after the shot the bullet is midway and
        // health is still 50, and 15 frames later the bullet is gone and 10 has been taken.
        Play(1, "call ControllsHandler Aim_PressedDown", "frames 20", "call MobileController Shoot_PressedDown", "frames 1", "call MobileController Shoot_PressedUp", "frames 2");
        var bullet = GameObject.Find("Bullet").transform.position;
        Assert.True(bullet.z > 2 && bullet.z < 10);
        Assert.Equal(50, Enemy.GetComponent<CharacterHealth>().Health);
        Run("frames 15");
        Assert.Null(GameObject.Find("Bullet"));
        Assert.Equal(40, Enemy.GetComponent<CharacterHealth>().Health);
    }

    [Fact]
    public void MeleeHitDamagesACharacterInFrontThenWaitsItsCooldown()
    {
        Play(1);
        // At 1.5 units ahead each melee hit takes 20 (50, 30, 10); a second Hit at once does
        // nothing, and one after 25 frames lands.
        Enemy.transform.position = new Vector3(0, 0, 1.5f);
        var health = Enemy.GetComponent<CharacterHealth>();
        Run("call Gun Hit");
        Assert.Equal(30, health.Health);
        Run("call Gun Hit");
        Assert.Equal(30, health.Health);
        Run("frames 25", "call Gun Hit");
        Assert.Equal(10, health.Health);
    }

    [Fact]
    public void KillingTheLastEnemyCompletesTheLevel()
    {
        // Right after the kill: coins 100, LevelState 5, the achievement, the sound, the music
        // stopped with its volume left at 1 and the controls hidden; then the panel and the Pass
        // event 145 frames on, and the AdMob ad within 50 more.
        var killed = Play(5, "hit Enemy 50", "frames 10");
        Assert.Equal(100, Pref("PlayerCoins"));
        Assert.Equal(5, Pref("LevelState"));
        Assert.Contains("achievement YOUR_FIFTH_LEVEL_ACHIEVEMENT_ID progress 100", killed);
        Assert.Contains("play LevelCompleteSound", killed);
        Assert.Contains("stop BG_Music", killed);
        Assert.Equal(1, GameObject.Find("BG_Music").GetComponent<AudioSource>().volume);
        Assert.False(Active("ControlCanvas"));
        Assert.False(Active("CompletePanel"));
        var panel = Run("frames 135");
        Assert.True(Active("CompletePanel"));
        Assert.Contains("\"Mission Status 05\" Pass", panel);
        Assert.Contains("AdMob interstitial YOUR_ADMOB_INTERSTITIAL_ID shown", Run("frames 50"));
        Assert.Equal(1, LevelCompletion.turns);
    }

    [Fact]
    public void CompletionRulesAchievementsAppLovinTurnsEnemiesLeftAndProgress()
    {
        // Levels 10, 20 and 30 report their achievements and level 7 none; with turns set to 2 a
        // completion shows the AppLovin ad, and completing level 3 leaves LevelState at 30.
        Assert.Contains("TENTH", Complete(10));
        Assert.Contains("TWENTIETH", Complete(20));
        Assert.Contains("THIRTIETH", Complete(30));
        Assert.DoesNotContain("achievement", Complete(7));

        LevelCompletion.turns = 2;
        Assert.Contains("AppLovin interstitial shown", Complete(3));
        Assert.Equal(30, Pref("LevelState"));

        // With a copy of Enemy added, level 4 completes only when the copy dies too, here by an
        // OnHit message of 50.
        Play(4);
        var second = Object.Instantiate(Enemy, new Vector3(3, 1, 20), Quaternion.identity);
        Run("hit Enemy 50", "frames 1");
        Assert.False(LevelCompletion.isLevelCompleted);
        second.SendMessage("OnHit", new Hit(Vector3.zero, Vector3.up, 50, null), SendMessageOptions.DontRequireReceiver);
        Assert.True(LevelCompletion.isLevelCompleted);
    }

    [Fact]
    public void RatePromptAppearsFromTheSecondLaunchAfterThreeCompletions()
    {
        // A completion in the first launch doesn't count (rateAttemptStatus stays 0); after a
        // relaunch the third completion opens the prompt and shows no interstitial.
        Complete(1);
        Assert.Equal(0, Mainmenu.rateAttemptStatus);
        Launch();
        Complete(1);
        Complete(2);
        Assert.False(Active("RateItPanel"));
        var third = Complete(3);
        Assert.True(Active("RateItPanel"));
        Assert.DoesNotContain("interstitial shown", third);

        // Later moves the target from 3 to 5; Rate Us opens the store page and saves isRated as 1,
        // and a later completion shows the interstitial again.
        Run("click RateLaterButton");
        Assert.Equal(5, Mainmenu.rateTargetAttempt);
        Assert.False(Active("RateItPanel"));
        Mainmenu.rateAttemptStatus = 4;
        Complete(4);
        Assert.Contains("open URL \"https://play.google.com/store/apps/details?id=", Run("click RateUsButton"));
        Assert.Equal(1, Pref("isRated"));
        Assert.False(Active("RateItPanel"));
        Mainmenu.rateAttemptStatus = 5;
        Assert.Contains("interstitial shown", Complete(5));
    }

    [Fact]
    public void NextLevelLoadsTheNextIndexTheSecondToLastGoesHomeAndTheTutorialRepeats()
    {
        // From level 3 the next is 4, logged as next for 03 and start for 04; from 30 it goes to
        // scene 0 with no start event, and scene 31 loads itself again.
        var next = Play(3, "call LevelCompletion LoadNextLevel", "frames 1", "show");
        Assert.Contains("scene 4", next);
        Assert.Contains("\"Mission Status 03\" next", next);
        Assert.Contains("\"Mission Status 04\" start", next);
        var home = Play(30, "call LevelCompletion LoadNextLevel", "frames 1", "show");
        Assert.Contains("scene 0", home);
        Assert.DoesNotContain("start", home);
        Assert.Contains("scene 31", Play(31, "call LevelCompletion LoadNextLevel", "frames 1", "show"));
    }

    [Fact]
    public void PlayerDeathEndsTheGameThenShowsThePanelAndTheAd()
    {
        // The player dies with shoot held: the clip stays the same through 45 frames, the panel
        // and the Fail - Dead event come between 45 and 55 frames, and the AdMob ad within 50
        // more.
        var died = Play(12, "call ControllsHandler Aim_PressedDown", "frames 20", "call MobileController Shoot_PressedDown", "frames 1", "hit Player 100");
        int clip = Gun.Clip;
        Assert.Contains("play GameoverSound", died);
        Assert.True(Gameover.isGameover);
        Assert.False(Active("ControlCanvas"));
        Run("frames 45");
        Assert.Equal(clip, Gun.Clip);
        Assert.False(Active("GameoverPanel"));
        var panel = Run("frames 10");
        Assert.True(Active("GameoverPanel"));
        Assert.Contains("\"Mission Status 12\" Fail - Dead", panel);
        Assert.DoesNotContain("interstitial shown", panel);
        Assert.Contains("AdMob interstitial YOUR_ADMOB_INTERSTITIAL_ID shown", Run("frames 50"));
    }

    [Fact]
    public void DeathRulesAppLovinFromTurnEightNoSecondDeathAndNoneAfterCompletion()
    {
        // From turns 5 a death shows no AppLovin ad and the second hit is no second death (turns
        // only reaches 6); from turns 8 it shows one. A player hit after the level is complete
        // doesn't end the game.
        LevelCompletion.turns = 5;
        Assert.DoesNotContain("AppLovin interstitial shown", Play(1, "hit Player 100", "hit Player 100", "frames 110"));
        Assert.Equal(6, LevelCompletion.turns);
        LevelCompletion.turns = 8;
        Assert.Contains("AppLovin interstitial shown", Play(1, "hit Player 100", "frames 110"));

        var late = Play(2, "hit Enemy 50", "hit Player 100", "frames 110");
        Assert.DoesNotContain("GameoverSound", late);
        Assert.False(Gameover.isGameover || Active("GameoverPanel"));
    }

    [Fact]
    public void RewardedVideoRespawnsThePlayerAndOnlyAFinishedOne()
    {
        // Skipped and Failed results leave the panel up and the player dead; ShowRewardAd revives
        // the player at 50 of 50 health, with the controls back and a Player Respawned message
        // that is gone after 101 frames.
        Play(1, "hit Player 100", "frames 60");
        AdsMobMangr.Instance.HandleRewardBasedVideoRewarded(ShowResult.Skipped);
        AdsMobMangr.Instance.HandleRewardBasedVideoRewarded(ShowResult.Failed);
        Run("frames 1");
        Assert.True(Active("GameoverPanel"));
        Assert.False(Find<CharacterMotor>().IsAlive);

        Assert.Contains("animator Player IsDead False", Run("call Gameover ShowRewardAd", "frames 1"));
        var health = GameObject.Find("Player").GetComponent<CharacterHealth>();
        Assert.True(Find<CharacterMotor>().IsAlive && !Gameover.isGameover);
        Assert.Equal((50, 50), (health.Health, health.MaxHealth));
        Assert.True(Active("ControlCanvas") && !Active("GameoverPanel"));
        Assert.Equal("Player Respawned", GameObject.Find("RewardedMsgText").GetComponent<UnityEngine.UI.Text>().text);
        Run("frames 101");
        Assert.False(Active("RewardedMsgText"));
    }
}
