using System.Collections;
using UnityEngine;

/// <summary>
/// Hints for levels 1 and 2. Each showing adds one to "check"; the callers stop at 4.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject SpeedUp;
    public GameObject SlowDown;

    public void ActiveUP()
    {
        StartCoroutine(ShowHint(SpeedUp));
    }

    public void ActiveDown()
    {
        StartCoroutine(ShowHint(SlowDown));
    }

    IEnumerator ShowHint(GameObject hint)
    {
        PlayerPrefs.SetInt("check", PlayerPrefs.GetInt("check") + 1);
        hint.SetActive(true);
        yield return new WaitForSeconds(4);
        hint.SetActive(false);
    }
}
