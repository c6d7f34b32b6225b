using UnityEngine;

/// <summary>
/// The sound effects of the menu and the levels. Each plays only while the sound setting is on.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource ButtonTapAudio;
    public AudioSource OnButtonAudio;
    public AudioSource OffButtonAudio;
    public AudioSource GameoverAudio;
    public AudioSource LevelCompleteAudio;

    public void ButtonTapSound()
    {
        PlaySound(ButtonTapAudio);
    }

    public void OnButtonSound()
    {
        PlaySound(OnButtonAudio);
    }

    public void OffButtonSound()
    {
        PlaySound(OffButtonAudio);
    }

    public void GameoverSound()
    {
        PlaySound(GameoverAudio);
    }

    public void LevelCompleteSound()
    {
        PlaySound(LevelCompleteAudio);
    }

    void PlaySound(AudioSource sound)
    {
        if (Mainmenu.soundStatus)
        {
            sound.Play();
        }
    }
}
