// Stand-in for the bl_SceneLoader loading-screen asset (not the asset): no loading screen,
// LoadLevel loads the named scene.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level) => SceneManager.LoadScene(level);
}
