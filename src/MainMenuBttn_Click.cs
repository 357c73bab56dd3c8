/*
 * Runs the main menu. On first launch it seeds PlayerPrefs with the defaults that other scenes
 * read, then matches the global audio pause to the stored sound setting and shows the
 * corresponding icon. Escape toggles a warning panel, and while it is open the play and more-games
 * buttons do nothing. Resetting deletes all saved data and calls Start again, so the defaults are
 * written at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuBttn_Click : MonoBehaviour
{
    public const float DefaultVolumeLevel = 0.5f;
    public static int TotalScore;
    public static int Rateuspop;
    public Sprite[] soundBttnTexture;

    public Image soudnBttn;

    public bl_SceneLoader loader;

    public GameObject warning_panel;

    public static string billingmessage;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;

            if (PlayerPrefs.GetString("_isLoginOnce") != "True")
            {

                PlayerPrefs.SetString("_isLoginOnce", "True");

                PlayerPrefs.SetString("AD", "True");
                PlayerPrefs.SetInt("Controller", 0);
                // Car 1 is owned and equipped, as CarSelection expects, and soundOnOff 0 means
                // sound is on.
                PlayerPrefs.SetInt("car1", 1);
                PlayerPrefs.SetInt("car", 1);
                PlayerPrefs.SetInt("avatar1", 1);
                PlayerPrefs.SetInt("AVATAR", 1);
                PlayerPrefs.SetInt("soundOnOff", 0);
                PlayerPrefs.SetFloat("VolumeLevel", DefaultVolumeLevel);
            }


        GetComponent<AudioSource>().enabled = true;
        if (PlayerPrefs.GetInt("soundOnOff") == 0) { if (AudioListener.pause) { AudioListener.pause = false; } }

        // Sprite 1 is the muted icon and sprite 0 the sound-on icon, the same pairing that
        // soundOnOff uses.
        if (AudioListener.pause)
        {
            soudnBttn.overrideSprite = soundBttnTexture[1];
        }
        else
        {
            soudnBttn.overrideSprite = soundBttnTexture[0];
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!warning_panel.activeSelf)
                warning_panel.SetActive(true);
            else
                warning_panel.SetActive(false);
        }
    }

    public void resetGame()
    {

        PlayerPrefs.DeleteAll();
        this.Start();
    }

    public void warning_cancel()
    {
        warning_panel.SetActive(false);
    }

    public void soundOnOff()
    {
        // Flips the global pause, then stores 1 for muted or 0 for on, which is the value each
        // scene's Start checks.
        AudioListener.pause = !AudioListener.pause;

        if (AudioListener.pause)
        {
            soudnBttn.overrideSprite = soundBttnTexture[1];
            PlayerPrefs.SetInt("soundOnOff", 1);
        }
        else
        {
            soudnBttn.overrideSprite = soundBttnTexture[0];
            PlayerPrefs.SetInt("soundOnOff", 0);
        }

    }

    public void Quit_app()
    {
        Application.Quit();
    }

    public void play()
    {
        if (!warning_panel.activeSelf)
        {

            loader.LoadLevel("Vehicleselect");
        }
    }

    public void Moregames()
    {
        if (!warning_panel.activeSelf)
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
    }
}
