using UnityEngine;

/// <summary>
/// Shows the tutorial's parts one after another. A part moves on when proceedTutorial is 1: the
/// "next" button sets it for the instruction parts, and the camera sets it when part 3 is aimed.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static int currentTutorialPart = 0;

    public GameObject[] tutorialParts;

    void Start()
    {
        currentTutorialPart = 0;
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("proceedTutorial") == 1)
        {
            PlayerPrefs.SetInt("proceedTutorial", 0);
            currentTutorialPart++;

            if (currentTutorialPart == tutorialParts.Length)
            {
                PlayerPrefs.SetInt("isTutorialCompleted", 1);
            }
        }

        for (int i = 0; i < tutorialParts.Length; i++)
        {
            tutorialParts[i].SetActive(i == currentTutorialPart);
        }
    }

    public void NextTutorialPart()
    {
        PlayerPrefs.SetInt("proceedTutorial", 1);
    }
}
