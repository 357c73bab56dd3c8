/*
 * Moves passengers between the cart and the stations. MakeWalkIn sends the humans whose
 * stationnumber equals the stored parkcount to their posIn points, and MakeWalkOut sends every
 * human to its posOut point. Both first open the cart animators and point the AutoCam at
 * virtualcam. Closecart shuts the animators and aims the camera back at the player's first child.
 * Human, posIn and posOut are matched by index, and nothing happens once GameFinish is set.
 */
using UnityEngine;

public class PassengerAi : MonoBehaviour
{
    public GameObject[] Human;

    public GameObject[] posIn;
    public GameObject[] posOut;

    private float dist;
    public Animator[] cartbelt;

    GameManager manager;

    public AudioClip[] people;

    UnityStandardAssets.Cameras.AutoCam cam;
    public Transform virtualcam;
    // Use this for initialization
    void Start()
    {
        manager = (GameManager)FindObjectOfType(typeof(GameManager));
        cam = (UnityStandardAssets.Cameras.AutoCam)FindObjectOfType(typeof(UnityStandardAssets.Cameras.AutoCam));
        // At level start this walks in the humans matching whatever parkcount is already stored.
        MakeWalkIn();
    }

    public void MakeWalkIn()
    {
        if (!GameManager.GameFinish)
        {
            Opencart();
            for (int i = 0; i < Human.Length; i++)
            {
                Debug.Log(PlayerPrefs.GetInt("parkcount"));
                // For example, if parkcount goes from 0 to 1 on the first park, only humans with
                // stationnumber 1 walk in.
                if (Human[i].transform.GetComponent<AIBehave>().stationnumber == PlayerPrefs.GetInt("parkcount"))
                {
                    Human[i].transform.GetComponent<AIBehave>().Target = posIn[i].transform;
                    Human[i].transform.GetComponent<AIBehave>().canWalk = true;
                    Human[i].transform.GetComponent<AIBehave>().walkIn = true;
                }
            }
        }

    }

    public void MakeWalkOut()
    {
        if (!GameManager.GameFinish)
        {
            Opencart();
            for (int i = 0; i < Human.Length; i++)
            {
                Human[i].transform.GetComponent<AIBehave>().StopAllCoroutines();
                Human[i].transform.GetComponent<AIBehave>().Target = posOut[i].transform;
                Human[i].transform.GetComponent<AIBehave>().canWalk = true;
                Human[i].transform.GetComponent<AIBehave>().walkIn = false;
            }
        }

    }

    public void Opencart()
    {
        if (!GameManager.GameFinish)
        {
            for (int i = 0; i < cartbelt.Length; i++)
            {
                cartbelt[i].SetBool("Open", true);

            }
            cam.SetTarget(virtualcam);
        }
    }


    public void Closecart()
    {
        if (!GameManager.GameFinish)
        {
            for (int i = 0; i < cartbelt.Length; i++)
            {
                cartbelt[i].SetBool("Open", false);
                cam.SetTarget(GameManager.Player.transform.GetChild(0));
            }
        }
    }
}
