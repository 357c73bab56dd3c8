/*
 * Waits 3.5 seconds after the splash scene starts, then loads the main menu through the scene
 * loader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public bl_SceneLoader loader;

    void Start()
    {
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3.5f);
        loader.LoadLevel("MainMenu");
    }
}
