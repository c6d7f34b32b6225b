using UnityEngine;

/// <summary>
/// Pays the level's coins into the saved PlayerCoins when the level is complete.
/// </summary>
public class CoinCollector : MonoBehaviour
{
    public int levelCoins = 100;

    public void updateCoinsAtLevelComplete()
    {
        PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + levelCoins);
    }
}
