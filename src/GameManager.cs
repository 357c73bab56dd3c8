/*
 * Runs one level. Start reads CurrentLevel from PlayerPrefs and runs loadAssests, which
 * instantiates the level prefab, detaches its player, track, parking-area and station children,
 * enables speed trackers, closes the cart and starts the timer. parkingCovered enables parking
 * areas one at a time until all are covered, then LevelComplete scores and saves progress. Pause,
 * failure, time-up and completion switch panels through SetActiveItem, set timeScale to 0 and call
 * the AD component on the same object.
 */
using UnityEngine;
using System.Collections;
using ZenFulcrum.Track;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	private AD Ad;
	
	public GameObject[] load;
	private GameObject _load;
	
	[HideInInspector] public static GameObject Player;
	[HideInInspector] public static GameObject Track;
	[HideInInspector] public GameObject ParkingAreas, Station;
	public Transform PosOfTrack;
	
	public GameObject[] UI;
	private int[] activePanels;
	
	//Game state checker
	public static bool GameStart, GameFinish;

	private Slider trackchange;
	private int CurrentLevel; 
	// UI
	private int Score;
	private int TimeScore;
	private int TotalCoin;
	[HideInInspector] public int TotalParkingArea, ParkingAreaCovered;
	
	private Text Scoretext, timeScoreText, CoinText;
	
	public Text SpeedText, WarningText, ChangeTrackNotification;
	public Slider speedbycontrol;
	
	private PassengerAi AI;
	private AutoCam cam;
	
	
	//skybox
	public Material[] _skybox;
	public int[] _skyboxnumber;
	
	public Tutorial Tutorial;
	
	public bl_SceneLoader loader;
    soundControll soundhandler;
	//Level timer
	int[,] levelTimer = new int[,] { { 60, 80, 80, 80, 80, 100, 100, 120, 100, 150, 175, 180, 140, 140, 140, 190, 220, 190, 230, 230} };
	
	void Start()
	{


		
		// Pause and the end panels leave timeScale at 0, so it is restored for the new run.
		Time.timeScale = 1;	

		Ad = (AD)GetComponent (typeof (AD));

        // CurrentLevel is 1-based: load and levelTimer are indexed with CurrentLevel - 1, so level
        // 1 uses load[0].
        CurrentLevel = PlayerPrefs.GetInt ("CurrentLevel");
        Debug.Log(CurrentLevel);

        GameStart = false;
		GameFinish = false;
		
		
		// A new one-element array holds 0, so only UI[0] is shown while loading.
		activePanels = new int[1];
		SetActiveItem(activePanels);
		
		PlayerPrefs.SetInt("parkcount", 0);
		
		//Stops sleep mode
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		ParkingAreaCovered = 0;
		
		cam = (AutoCam)FindObjectOfType(typeof(AutoCam));
		
		StartCoroutine(loadAssests());
        soundhandler = this.transform.GetComponent<soundControll>();
        soundhandler.playSound();
    }
	
	
	IEnumerator loadAssests()
	{			
		
		//Load the current level
		_load = Instantiate (load[CurrentLevel - 1], PosOfTrack.position, PosOfTrack.rotation) as GameObject;
		
		// Assign to relevant variables
		Track = _load.transform.GetChild(1).gameObject;
		// Relies on the prefab's child order: 0 player, 1 track, 2 parking areas, 3 station.
		Player = _load.transform.GetChild(0).gameObject;
		ParkingAreas = _load.transform.GetChild(2).gameObject;
		Station = _load.transform.GetChild(3).gameObject;
		
		
		// Detached first so that Destroy(_load, 1) removes only the emptied root a second later.
		Track.transform.parent = null;
		Player.transform.parent = null;
		ParkingAreas.transform.parent = null;
		Station.transform.parent = null;
		Destroy(_load, 1);
		
		// Every parking area starts inactive. They are enabled one per stop, later in this
		// coroutine and in parkingCovered.
		TotalParkingArea = ParkingAreas.transform.childCount;
		
		for(int i = 0; i < TotalParkingArea; i++)
		{
			ParkingAreas.transform.GetChild(i).gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(1);
		
		for(int i = 0; i < Track.transform.childCount; i++)
		{
			Track.transform.GetChild(i).GetComponent<SpeedTracker>().enabled = true;
		}

		yield return new WaitForSeconds(5);
		// AI is first set here, five seconds in, so parkingCovered depends on this having run.
		AI = (PassengerAi)FindObjectOfType(typeof(PassengerAi));
		AI.Closecart();
		activePanels = new int[2];
		
		activePanels[0] = 0;
		activePanels[1] = 1;
		
		SetActiveItem(activePanels);
		
		GameStart = true;
		// For level 3, levelTimer[0, 2] is 80, which gives 80 + 15 = 95 seconds.
		timer.timeLeft = levelTimer[0, CurrentLevel - 1] + 15;

        if(CurrentLevel == 1 && PlayerPrefs.GetInt("check") < 4 && Tutorial != null)
            Tutorial.ActiveUP ();



		trackchange = GameObject.Find("TrackChangeSlider").GetComponent<Slider>();
		
		if (TotalParkingArea > 1) {
			ParkingAreas.transform.GetChild(0).gameObject.SetActive(true);
		}




		// Preloads an interstitial. ShowInterstitial only shows one when it has loaded.
		Ad.RequestInterstitial ();
	}

	void Update()
	{
	}

	// Change Track
	public void SwitchTrack()
	{
		
		if (Player) {
			
			// A negative slider value sends direction 0 to the switch and a positive one sends 1.
			// Exactly 0, as set by wipeSlider, changes nothing.
			if (trackchange.value < 0) {

                    Player.transform.GetChild(0).GetComponent<ZenFulcrum.Track.TouchSwitch>()._Switch (0);
			} else if (trackchange.value > 0) {

                    Player.transform.GetChild(0).GetComponent<ZenFulcrum.Track.TouchSwitch>()._Switch (1);
			}
		}
	}
	
	// reset Slider
	public void wipeSlider()
	{
		trackchange.value = 0;
	}

	
	#region UI
	
	
	   
	public void LoadScene(string name)
	{
		Time.timeScale = 1;
		
		loader.LoadLevel (name);
	}
	public void MoreGames()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
	}

	public void Next()
	{
		// The saved value is what the reloaded scene's Start reads.
		CurrentLevel++;
		PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
		
		LoadScene ("Level");
	}
	
	public void Pause()
	{

		// Panel 6 is shown with time frozen. Resume requests a fresh interstitial, since a shown
		// one is spent.
		Ad.ShowInterstitial ();
		Time.timeScale = 0;
		activePanels = new int[1];
		activePanels[0] = 6;
		
		SetActiveItem(activePanels);
        soundhandler.muteSound();

    }
    public void Resume()
	{
		Time.timeScale = 1;
		activePanels = new int[2];
		activePanels[0] = 0;
		activePanels[1] = 1;
		
		SetActiveItem(activePanels);
        soundhandler.muteSound();
        Ad.RequestInterstitial ();
	}

	// When game is over
	public void LevelFailed(int i)
	{
		cam.enabled = false;
		cam.gameObject.GetComponent<LookatTarget>().enabled = true;
		GameFinish = true;
		
		// i picks the message: 0 collision, 1 speed limit, 2 missed track change. Any other value
		// keeps the current text.
		if(i == 0)
		{
			UI[2].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "Ohhh !! YOU BANG, BE CAREFULL NEXT TIME";
		}
		else if(i == 1)
		{
			UI[2].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "MIND THE SPEED LIMITS";
		}
		else if(i == 2)
		{
			UI[2].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "CHANGE TRACK BEFORE ITS TOO LATE";
		}

		StartCoroutine(ShowFailedPanel());
	}

	IEnumerator ShowFailedPanel()
	{		
		// WaitForSeconds uses scaled time, so this delay finishes before timeScale is set to 0
		// below.
		yield return new WaitForSeconds(3);
		
		activePanels = new int[1];
		
		activePanels[0] = 2;
		
		SetActiveItem(activePanels);
		
		Time.timeScale = 0;
		GameStart = false;



		Ad.ShowInterstitial ();
	}
	
	//Level is completed
	IEnumerator LevelComplete()
	{
		GameFinish = true;		
		TimeScore = (int)timer.timeLeft;
		
		// With 3 parking areas and 40 seconds left, the score is 3*500 + 40*10 = 1900 and the
		// coins 300 + 400 = 700.
		Score = TotalParkingArea * 500 + TimeScore*10;
		TotalCoin = TotalParkingArea * 100 + TimeScore * 10;
		
		yield return new WaitForSeconds(5);
		
		activePanels = new int[1];
		
		activePanels[0] = 4;
		
		SetActiveItem(activePanels);
		
		
		GameStart = false;
		
		// Found only after panel 4 is active, because GameObject.Find skips inactive objects.
		Scoretext = GameObject.Find("Score").GetComponent<Text>();
		timeScoreText = GameObject.Find("TimeScore").GetComponent<Text>();
		CoinText = GameObject.Find("TotalCoins").GetComponent<Text>();
		
		
		
		Scoretext.text = "Score: " + Score;
		CoinText.text = "Coin: " + TotalCoin;
		timeScoreText.text = "TimeSaved: " + TimeScore;
		
		PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt ("Coin") + TotalCoin);
		
		int levelsCompleted = PlayerPrefs.GetInt ("LevelCompleted");
		
		// Progress moves only when the next unfinished level is beaten: LevelCompleted 4 with
		// CurrentLevel 5 stores 5. Replays change nothing, and level 20 never increments.
		if(levelsCompleted + 1 == CurrentLevel && CurrentLevel < 20)
		{
			PlayerPrefs.SetInt ("LevelCompleted", levelsCompleted + 1);
		}

		Ad.ShowInterstitial ();


		Time.timeScale = 0;
	}

	public void noControl()
	{
		
		activePanels = new int[1];
		SetActiveItem(activePanels);
		
		UI[1].transform.GetChild(0).GetComponent<Slider>().value = 0;
	}

	// When Time up
	public void TimeUp()
	{
		
		activePanels = new int[1];
		
		activePanels[0] = 3;
		SetActiveItem(activePanels);
		UI[1].transform.GetChild(0).GetComponent<Slider>().value = 0;
		Ad.ShowInterstitial ();



		Time.timeScale = 0;
		GameStart = false;
	}
	
	// Move on to the next parking area or complete the level
	public IEnumerator parkingCovered(GameObject stopper)
	{
		
		// Incremented first, so it is also the index of the next parking area to enable.
		ParkingAreaCovered++;
		if(TotalParkingArea > ParkingAreaCovered)
		{
			
			yield return new WaitForSeconds(4);
			
			stopper.transform.GetComponent<Animator>().enabled = true;
			
			activePanels = new int[2]; 
			activePanels[0] = 0;
			activePanels[1] = 1;
			
			SetActiveItem(activePanels);
			
			ParkingAreas.transform.GetChild(ParkingAreaCovered).gameObject.SetActive(true);
			
			AI.Closecart();
		}
		else
		{
			// After the last area, passengers walk out, and LevelComplete starts half a second
			// later.
			AI.MakeWalkOut();
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(LevelComplete());
		}
	}



	
	/// <summary>
	/// Every panel is hidden first and then re-shown only if its index is in panels. Out-of-range
	/// indices are ignored and duplicates are harmless.
	/// </summary>
	public void SetActiveItem(int[] panels)
	{
		for(int i = 0; i < UI.Length; i++)
		{
			if(UI[i].activeSelf == true)
			{
				UI[i].SetActive(false);
			}
			
			for(int j = 0; j < panels.Length; j++)
			{
				if(panels[j] == i)
				{
					UI[i].SetActive(true);
				}
			}
		}
	}
	#endregion
}
