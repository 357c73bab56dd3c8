/*
 * Runs the car-selection screen, where the player steps through four cars with the arrow buttons,
 * buys locked cars with coins and equips owned ones, with all state kept in PlayerPrefs. The
 * static carNumber is the car on display. The stored "car" key is the equipped car, and the "car1"
 * to "car4" keys are owned flags that loadOwnedCars copies into carOwned. Each state change ends
 * in checkLockIcon, which rebuilds the arrows, lock icon, price and buy and equip buttons from
 * carNumber. Every frame, changeStat eases four stat bars toward the widths set for the displayed
 * car.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSelection : MonoBehaviour
{
    public bl_SceneLoader loader;

    public GameObject _Camera;

    public float smooth;

    /// <summary>
    /// carNumber is 1-based (1 to 4) and is used directly as an index into carOwned and price,
    /// whose slot 0 goes unused.
    /// </summary>
    public static string player_car;
    public static int carNumber;

    public Text TotalCoin;
    public Text insufficient;

    public Image[] lockIcon;

    public Button buy;
    public GameObject[] CostText;
    public GameObject[] BuyText;

    Vector3 newPosition;
    Button prevButton;
    Button nextButton;
    Button carButton3;

    int totalCoins;
    /// <summary>
    /// Owned flags per car, indexed by carNumber; slots 1 to 4 are overwritten from PlayerPrefs by
    /// loadOwnedCars before every lock check.
    /// </summary>
    int[] carOwned = { 0, 1, 1, 1, 1, 1 };
    /// <summary>
    /// Price per car by carNumber, so car 1 costs 0, car 2 costs 1000, car 3 costs 2000 and car 4
    /// costs 3000.
    /// </summary>
    int[] price = { 0, 0, 1000, 2000, 3000 };


    public Sprite[] bow;
    public Image Bow_Image;

    public GameObject storePanel;


    public Image[] specs;
    /// <summary>
    /// Holds one row per car, read as specsSize[carNumber - 1, n], with a target width for each of
    /// the four stat bars.
    /// </summary>
    public int[,] specsSize = { { -50, -60, -80, -60 }, { -40, -50, -70, -30 }, { -40, -50, -70, -30 }, { -40, -50, -70, -30 } };


    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // changeStat scales its easing by Time.deltaTime, so the bars would not move if a previous
        // scene had left the time scale at 0.
        Time.timeScale = 1;

        Bow_Avatar = 1;
        // Read before loadOwnedCars and Equip so the coin label and buy checks start from the
        // stored balance.
        totalCoins = PlayerPrefs.GetInt("Coin");

        loadOwnedCars();

        TotalCoin.text = totalCoins + "";
        prevButton = GameObject.Find("Prev").GetComponent<Button>();
        nextButton = GameObject.Find("Next").GetComponent<Button>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 means no car was ever stored and
        // car 1 becomes the default.
        if (PlayerPrefs.GetInt("car") == 0)
        {
            PlayerPrefs.SetInt("car", 1);

        }

        carNumber = PlayerPrefs.GetInt("car");

        Equip();

        checkLockIcon();

        // A stored soundOnOff of 0 means sound is on, so a listener that is still paused gets
        // resumed; a value of 1 leaves the pause in place.
        if (PlayerPrefs.GetInt("soundOnOff") == 0) { if (AudioListener.pause) { AudioListener.pause = false; } }
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            loader.LoadLevel("MainMenu");
        }
        changeStat();
    }

    /// <summary>
    /// A key that was never written reads as 0 (not owned), which replaces the 1s that the array
    /// starts with.
    /// </summary>
    void loadOwnedCars() {
        carOwned[1] = PlayerPrefs.GetInt("car1");
        carOwned[2] = PlayerPrefs.GetInt("car2");
        carOwned[3] = PlayerPrefs.GetInt("car3");
        carOwned[4] = PlayerPrefs.GetInt("car4");
    }

    /// <summary>
    /// Lerp with t = Time.deltaTime moves each width a fraction of its remaining gap per frame. At
    /// 60 fps t is about 0.017, so a bar at -80 heading for -40 reaches about -79.3 after one
    /// frame. Only the width changes, and carNumber must stay between 1 and 4 to index a row.
    /// </summary>
    void changeStat()
    {
        float _specs1 = Mathf.Lerp(specs[0].rectTransform.sizeDelta.x, specsSize[carNumber - 1, 0], 1 * Time.deltaTime);

        float _specs2 = Mathf.Lerp(specs[1].rectTransform.sizeDelta.x, specsSize[carNumber - 1, 1], 1 * Time.deltaTime);

        float _specs3 = Mathf.Lerp(specs[2].rectTransform.sizeDelta.x, specsSize[carNumber - 1, 2], 1 * Time.deltaTime);

        float _specs4 = Mathf.Lerp(specs[3].rectTransform.sizeDelta.x, specsSize[carNumber - 1, 3], 1 * Time.deltaTime);

        specs[0].rectTransform.sizeDelta = new Vector2(_specs1, specs[0].rectTransform.sizeDelta.y);
        specs[1].rectTransform.sizeDelta = new Vector2(_specs2, specs[1].rectTransform.sizeDelta.y);
        specs[2].rectTransform.sizeDelta = new Vector2(_specs3, specs[2].rectTransform.sizeDelta.y);
        specs[3].rectTransform.sizeDelta = new Vector2(_specs4, specs[3].rectTransform.sizeDelta.y);
    }

    public void left_bttn()
    {
        // The two arrow handlers keep carNumber within 1 to 4, and checkLockIcon also disables the
        // arrow at each end.
        if (carNumber > 1)
        {
            Debug.Log(carNumber);
            carNumber--;
            checkLockIcon();
        }

    }

    public void right_bttn()
    {
        if (carNumber < 4)
        {
            carNumber++;
            Debug.Log(carNumber);
            checkLockIcon();
        }

    }

    public void Drive_bttn()
    {

        loader.LoadLevel("LevelSelection");
    }

    /// <summary>
    /// Only an owned car is written as the stored car. On success, checkLockIcon sees the stored
    /// car match carNumber and labels the button EQUIPPED. For a locked car nothing is written.
    /// </summary>
    public void Equip()
    {
        if (carNumber == 1)
        {
            if (carOwned[carNumber] == 1)
            {
                PlayerPrefs.SetInt("car", 1);
            }
        }

        if (carNumber == 2)
        {
            if (carOwned[carNumber] == 1)
            {
                PlayerPrefs.SetInt("car", 2);
            }
        }

        if (carNumber == 3)
        {
            if (carOwned[carNumber] == 1)
            {
                PlayerPrefs.SetInt("car", 3);
            }
        }
        if (carNumber == 4)
        {
            if (carOwned[carNumber] == 1)
            {
                PlayerPrefs.SetInt("car", 4);
            }
        }
        checkLockIcon();
    }

    public void Buy_bttn()
    {
        // Car 1 costs 0, so buying it always succeeds and only sets the owned flag.
        if (totalCoins >= price[carNumber])
        {
            // For example, with 2500 coins, car 3 costs 2000 and leaves 500 in the Coin key, after
            // which car 4 at 3000 falls through to the store branch.
            remainingCoin = totalCoins - price[carNumber];
            PlayerPrefs.SetInt("Coin", remainingCoin);
            if (carNumber == 1)
            {
                PlayerPrefs.SetInt("car1", 1);
            }

            if (carNumber == 2)
            {
                PlayerPrefs.SetInt("car2", 1);
            }

            if (carNumber == 3)
            {
                PlayerPrefs.SetInt("car3", 1);
            }
            if (carNumber == 4)
            {
                PlayerPrefs.SetInt("car4", 1);
            }


            checkLockIcon();
            TotalCoin.text = remainingCoin + "";
        }
        else
        {
            // With too few coins the store panel opens and nothing is stored.
            storePanel.SetActive(true);
        }

        // Reloading from the Coin key keeps totalCoins equal to the deducted balance for the next
        // purchase. On the failing path it stays unchanged.
        totalCoins = PlayerPrefs.GetInt("Coin");

    }

    public void Select_bttn()
    {
        Debug.Log("Select_bttn");
    }


    public void Back_bttn()
    {

        loader.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Prev is off at car 1, next is off at car 4 and both are on for cars 2 and 3. bow is read
    /// from index 0, so it needs four sprites.
    /// </summary>
    public void checkLockIcon()
    {
        if (carNumber == 1)
        {
            prevButton.interactable = false;
            nextButton.interactable = true;
        }

        if (carNumber == 2)
        {
            prevButton.interactable = true;
            nextButton.interactable = true;
        }
        if (carNumber == 3)
        {
            prevButton.interactable = true;
            nextButton.interactable = true;
        }
        if (carNumber == 4)
        {
            prevButton.interactable = true;
            nextButton.interactable = false;
        }
        Bow_Image.overrideSprite = bow[carNumber - 1];


        storePanel.SetActive(false);

        // Ownership is read again here so that a purchase just written by Buy_bttn shows at once.
        loadOwnedCars();
        if (carOwned[carNumber] == 1)
        {
            lockIcon[0].enabled = false;
            buy.interactable = false;

            BuyText[0].transform.parent.gameObject.SetActive(false);
            CostText[0].transform.parent.gameObject.SetActive(false);

            // A match with the stored car shows a disabled EQUIPPED button. Any other owned car
            // gets an active EQUIP button.
            if (PlayerPrefs.GetInt("car") == carNumber)
            {
                equibttn.interactable = false;
                equibttn.GetComponentInChildren<Text>().text = "EQUIPPED";
            }
            else
            {
                equibttn.interactable = true;
                equibttn.GetComponentInChildren<Text>().text = "EQUIP";
            }
        }
        else
        {
            // A locked car shows its price from the price table, the lock icon and the buy button,
            // and the equip button stays disabled.
            CostText[0].transform.parent.gameObject.SetActive(true);
            CostText[0].GetComponent<Text>().text = price[carNumber] + "";
            lockIcon[0].enabled = true;
            buy.interactable = true;
            BuyText[0].transform.parent.gameObject.SetActive(true);
            equibttn.interactable = false;
            equibttn.GetComponentInChildren<Text>().text = "EQUIP";
        }
    }
    public void storeBttn()
    {
        storePanel.SetActive(true);
    }


    private int Bow_Avatar;
    public Text switchbutton;

    private int remainingCoin;
    public Button equibttn;
}
