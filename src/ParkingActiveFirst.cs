/*
 * When the Player-tagged object enters this trigger, turns on the first of the manager's
 * ParkingAreas while TotalParkingArea is below 2. On level 2, with the stored check below 4, it
 * also advances the tutorial if one exists.
 */
using UnityEngine;

public class ParkingActiveFirst : MonoBehaviour
{
    GameManager Manager;
	// Use this for initialization
	void Start () {
        Manager = (GameManager)FindObjectOfType(typeof(GameManager));
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Player")
        {
            if(Manager.TotalParkingArea<2)
            Manager.ParkingAreas.transform.GetChild(0).gameObject.SetActive(true);

            //tutorial--
            if(PlayerPrefs.GetInt("CurrentLevel") == 2 && PlayerPrefs.GetInt("check") < 4 && Manager.Tutorial != null)
            {
                Manager.Tutorial.ActiveDown();
            }
        }
    }
}
