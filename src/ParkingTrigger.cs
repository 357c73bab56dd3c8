/*
 * Detects a completed park. Entering the trigger arms it, and once the player's cart rigidbody
 * drops below a speed of 0.1 during play, the park runs once. It increments the stored parkcount,
 * removes control and makes the cart kinematic for 0.1 seconds. Then it hides the marker, sends
 * passengers walking in and passes the barrier to the manager's parkingCovered coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParkingTrigger : MonoBehaviour
{
    private bool ParkIn;
    private Rigidbody playerRB;
    private GameManager Manager;
    private bool parked;
    public GameObject barrier;
    private PassengerAi AI;
	// Use this for initialization
	void Start ()
    {
        ParkIn = false;
        Manager = (GameManager)FindObjectOfType(typeof(GameManager));
        AI = (PassengerAi)FindObjectOfType(typeof(PassengerAi));
        playerRB = GameManager.Player.transform.GetChild(0).GetComponent<Rigidbody>();
        parked = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (ParkIn)
        {
           
            if (playerRB.velocity.magnitude<0.1f && GameManager.GameStart && !parked)
            {
                Debug.Log("Parked");
                parked=true;
                GetComponent<BoxCollider>().enabled = false;

                // parkcount must be raised before MakeWalkIn runs, because PassengerAi chooses the
                // passengers whose stationnumber equals it.
                PlayerPrefs.SetInt("parkcount", PlayerPrefs.GetInt("parkcount") + 1);

                Manager.noControl();
                playerRB.isKinematic = true;
                StartCoroutine(ParkingDown());
            }
        }
	}
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.tag);
        if (other.gameObject.tag == "Player" && GameManager.GameStart && !ParkIn)
        {
            ParkIn = true;
        }

    }
    IEnumerator ParkingDown()
    {
        yield return new WaitForSeconds(0.1f);
        playerRB.isKinematic = false;
        yield return new WaitForSeconds(0.4f);

        GetComponent<MeshRenderer>().enabled = false;

        AI.MakeWalkIn();
      
        
        StartCoroutine(Manager.parkingCovered(barrier));




    }
}
