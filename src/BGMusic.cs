using UnityEngine;

/// <summary>
/// The background music of a scene, which follows the music setting.
/// </summary>
public class BGMusic : MonoBehaviour
{
    void Start()
    {
        BackgroundMusic();
    }

    public void BackgroundMusic()
    {
        AudioSource music = GetComponent<AudioSource>();

        if (Mainmenu.musicStatus)
        {
            if (!music.isPlaying)
            {
                music.Play();
            }
        }
        else
        {
            music.Stop();
        }
    }
}
