/*
 * Keeps one persistent object and reports level achievements. Awake keeps the first instance alive
 * across scene loads and removes later copies. Each public unlock method passes its achievement id
 * to Social.ReportProgress as fully complete.
 */
using UnityEngine;

/// <summary>
/// Reports the level achievements to Play Games. The first instance is kept across scenes.
/// </summary>
public class GooglePlayGameServiceScript : MonoBehaviour
{
    public static GooglePlayGameServiceScript Instance;

    public string fifthLevelAchievementId = "YOUR_FIFTH_LEVEL_ACHIEVEMENT_ID";
    public string tenthLevelAchievementId = "YOUR_TENTH_LEVEL_ACHIEVEMENT_ID";
    public string twentiethLevelAchievementId = "YOUR_TWENTIETH_LEVEL_ACHIEVEMENT_ID";
    public string thirtiethLevelAchievementId = "YOUR_THIRTIETH_LEVEL_ACHIEVEMENT_ID";

    void Awake()
    {
        // A destroyed UnityEngine.Object counts as false here, so only a living instance blocks
        // this one.
        if (Instance)
        {
            // Removing the copy at once keeps Instance pointing at the first object, which
            // survives scene loads.
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void fifthUnlocked()
    {
        UnlockAchievement(fifthLevelAchievementId);
    }

    public void TenthUnlocked()
    {
        UnlockAchievement(tenthLevelAchievementId);
    }

    public void tweenthUnlocked()
    {
        UnlockAchievement(twentiethLevelAchievementId);
    }

    public void thirthUnlocked()
    {
        UnlockAchievement(thirtiethLevelAchievementId);
    }

    void UnlockAchievement(string achievementId)
    {
        // Progress 100.0 reports the achievement as fully complete. The callback only logs the
        // result.
        Social.ReportProgress(achievementId, 100.0, (bool success) =>
        {
            Debug.Log("Achievement " + achievementId + (success ? " unlocked" : " not unlocked"));
        });
    }
}
