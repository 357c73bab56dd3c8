using UnityEngine;

/// <summary>
/// The level's sound, on GameManager's object beside its AudioSource.
/// </summary>
public class soundControll : MonoBehaviour
{
    // Applies the saved setting as the other scenes do (0 is sound on) and starts the level's sound.
    public void playSound()
    {
        if (PlayerPrefs.GetInt("soundOnOff") == 0) { if (AudioListener.pause) { AudioListener.pause = false; } }
        GetComponent<AudioSource>().Play();
    }

    // Pause and Resume both call this, so each call flips the sound between muted and full.
    public void muteSound()
    {
        AudioSource sound = GetComponent<AudioSource>();
        sound.volume = sound.volume > 0 ? 0 : 1;
    }
}
