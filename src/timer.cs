using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level clock on a Text: counts timeLeft down while the level runs, shows the whole seconds left
/// and calls TimeUp at zero.
/// </summary>
public class timer : MonoBehaviour
{
    public static float timeLeft;

    GameManager Manager;

    void Start()
    {
        Manager = (GameManager)FindObjectOfType(typeof(GameManager));
    }

    void Update()
    {
        if (GameManager.GameStart && !GameManager.GameFinish)
        {
            timeLeft -= Time.deltaTime;
            // TimeUp clears GameStart, so it is called once.
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                Manager.TimeUp();
            }
            GetComponent<Text>().text = "" + (int)timeLeft;
        }
    }
}
