/*
 * Builds the level-select grid from the children of btnContainer, unlocks buttons up to the stored
 * LevelCompleted count and splits them into a first page of ten and a second page with the rest.
 * The arrow buttons switch pages through showPage. Pressing a level button stores its number as
 * CurrentLevel and loads the gameplay scene. Back and Escape both return to the vehicle-select
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelection : MonoBehaviour
{
    public Image btnContainer;

    int pageIndex;

    int player_name;

    int levelsCompleted;

    public static int LevelCompleted;
    int bttnCount;
    public bl_SceneLoader loader;

    public AudioSource click;
    public Button[] bttn;

    void Start()
    {
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt("soundOnOff") == 0) { if (AudioListener.pause) { AudioListener.pause = false; } }
        levelsCompleted = PlayerPrefs.GetInt("LevelCompleted");

        Debug.Log(levelsCompleted);

        // The volume comes from the stored VolumeLevel, which the main menu seeds at 0.5 on first
        // run.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
        GetComponent<AudioSource>().enabled = true;

        for (int i = 0; i < btnContainer.gameObject.transform.childCount; i++)
        {
            // Each child's first child must carry a Text. Labels are 1-based, so child 0 shows 1.
            btnContainer.gameObject.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = "" + (i + 1);

            if (i != 0)
            {
                btnContainer.gameObject.transform.GetChild(i).GetComponent<Button>().interactable = false;
            }

            // Buttons from index 10 on start hidden, so the first page shows only ten.
            if (i >= 10)
            {
                btnContainer.gameObject.transform.GetChild(i).gameObject.SetActive(false);
            }

            // This runs after the lock above, so it takes precedence: a levelsCompleted of 3
            // unlocks children 0 to 3, labelled 1 to 4.
            if (levelsCompleted >= i)
            {
                btnContainer.gameObject.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }


    }

    /// <summary>
    /// Hides every child, then shows indices 0 to 9 for page 1 or 10 and up for page 2. Any other
    /// page number leaves them all hidden.
    /// </summary>
    void showPage(int page)
    {
        for (int i = 0; i < btnContainer.gameObject.transform.childCount; i++)
        {

            btnContainer.gameObject.transform.GetChild(i).gameObject.SetActive(false);
            if (page == 1)
            {
                if (i < 10)
                {
                    btnContainer.gameObject.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            else if (page == 2)
            {
                if (i >= 10)
                {
                    btnContainer.gameObject.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            loader.LoadLevel("Vehicleselect");
        }
    }

    /// <summary>
    /// pageIndex is kept at 0 or 1; bttn[0] and bttn[1] are the back and forward
    /// arrows.
    /// </summary>
    public void left_bttn()
    {
        if (pageIndex > 0)
        {
            click.Play();
            pageIndex--;

            showPage(1);
            bttn[1].interactable = true;
            bttn[0].interactable = false;
        }
    }

    public void right_bttn()
    {
        if (pageIndex < 1)
        {
            click.Play();
            pageIndex++;


            showPage(2);
            bttn[1].interactable = false;
            bttn[0].interactable = true;
        }
    }

    public void bttnDown(BaseEventData eventData)
    {
        if (eventData.selectedObject == null)
        {
            return;
        }

        click.Play();


        // The level number is the text before the first underscore in the selected object's name,
        // so "7_Level" gives 7. int.Parse throws if that part is not an integer.
        string objName = eventData.selectedObject.name;
        string[] s = objName.Split('_');
        int levelNo = int.Parse(s[0]);

        PlayerPrefs.SetInt("CurrentLevel", levelNo);
        loader.LoadLevel("Level");
    }

    IEnumerator back()
    {
        // The short wait gives the click sound time to start before the scene load begins.
        yield return new WaitForSeconds(.1f);
        Debug.Log("Load Velect Selection Screen");
        loader.LoadLevel("Vehicleselect");
    }

    public void LevelSelection_Back()
    {
        click.Play();
        StartCoroutine(back());
    }
}
