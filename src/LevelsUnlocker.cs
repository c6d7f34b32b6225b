/*
 * Sets the level-select buttons from the saved "LevelState". Buttons 1 through that value become
 * clickable with their lock hidden, and every other button from index 1 up is locked; index 0 is
 * never changed.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class LevelsUnlocker : MonoBehaviour
{

    int LevelState;
    public List<Button> LevelList = new List<Button>();

    void Start()
    {
        LevelState = PlayerPrefs.GetInt("LevelState");
        // With LevelState 3, i = 3 unlocks buttons 3, 2 and 1. If LevelState is 0 or not below
        // LevelList.Count, no button is unlocked.
        for (int i = 1; i < LevelList.Count; i++)
        {
            if (i == LevelState)
            {
                for (int j = LevelState; j >= 1; j--)
                {
                    // Child 0 is the unlocked visual and child 1 the lock overlay.
                    LevelList[j].interactable = true;
                    LevelList[j].transform.GetChild(0).gameObject.SetActive(true);
                    LevelList[j].transform.GetChild(1).gameObject.SetActive(false);
                }

            }

            else
            {
                LevelList[i].interactable = false;
                LevelList[i].transform.GetChild(0).gameObject.SetActive(false);
                LevelList[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
}
