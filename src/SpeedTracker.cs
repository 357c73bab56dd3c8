/*
 * Enforces a speed window on one track piece. While the player's cart is on this piece, its speed
 * is shown, and leaving the window fails the level once and, one second later, disables the
 * TrackCart on every car. A Max_Cart_Speed or Min_Cart_Speed of 0 means that side has no limit.
 * SpeedTrack polls every 0.01 seconds by starting a new copy of itself after each wait. It shows
 * the limit text once the cart is on the previous piece, and shows a track-change hint when a
 * switcher lies one or two pieces ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.Track;

public class SpeedTracker : MonoBehaviour
{

    Text SpeedText;
    Text WarningText;
    Text Notify;
    Rigidbody Cart;
    float SpeedOfCart;
    Slider speedbycontrol;


    float IdealCartSpeed;
    public float Max_Cart_Speed;
    public float Min_Cart_Speed;
    bool Derail;
    GameManager Manager;
	// Use this for initialization
	void Start () {
		Manager = (GameManager)FindObjectOfType(typeof(GameManager));
        SpeedText = Manager.SpeedText;
        WarningText = Manager.WarningText;
        speedbycontrol = Manager.speedbycontrol;
        Notify = Manager.ChangeTrackNotification;
        Cart = GameManager.Player.transform.GetChild(0).GetComponent<Rigidbody>();
        // IdealCartSpeed is the midpoint when both limits are set (max 60 and min 20 give 40), the
        // single limit when only one is set, and stays 0 when neither is.
        if (Max_Cart_Speed != 0 && Min_Cart_Speed!=0)
        {
            IdealCartSpeed = (Max_Cart_Speed + Min_Cart_Speed) / 2;
        }
        else if(Max_Cart_Speed != 0 && Min_Cart_Speed == 0)
        {
            IdealCartSpeed = Max_Cart_Speed;
        }
        else if(Min_Cart_Speed!=0 && Max_Cart_Speed == 0)
        {
            IdealCartSpeed = Min_Cart_Speed;
        }

        Derail = false;
        StartCoroutine(SpeedTrack());



    }

    IEnumerator SpeedTrack()
    {
        if (GetComponent<Track>().PrevTrack == Cart.gameObject.GetComponent<TrackCart>().CurrentTrack|| GetComponent<Track>() == Cart.gameObject.GetComponent<TrackCart>().CurrentTrack)
        {
            if (Max_Cart_Speed != 0 && Min_Cart_Speed != 0)
            {
                WarningText.text = "Limit Speed" + IdealCartSpeed;
                Debug.Log("Main Your Speed About " + IdealCartSpeed);
            }
            else if (Max_Cart_Speed != 0 && Min_Cart_Speed == 0)
            {
                WarningText.text = "Limit Speed : " + Max_Cart_Speed;
                Debug.Log("Less Than" + IdealCartSpeed);
            }
            else if (Min_Cart_Speed != 0 && Max_Cart_Speed == 0)
            {
                WarningText.text = "More Than : " + Min_Cart_Speed;
                Debug.Log("More Than" + IdealCartSpeed);
            }
        }
        if (GetComponent<Track>() == Cart.gameObject.GetComponent<TrackCart>().CurrentTrack)
        {
           
            // The velocity magnitude is scaled by 10 and then truncated by the int casts, so 4.57
            // becomes 45.7 and is shown and compared as 45.
            SpeedOfCart = Cart.velocity.magnitude*10;

            SpeedText.text = "Speed: " + ((int)SpeedOfCart);

            if (Max_Cart_Speed != 0 && Min_Cart_Speed != 0)
            {
                // With limits of 20 and 60, a truncated speed of 61 or 19 fails, while 60 and 20
                // pass.
                if ((int)SpeedOfCart > Max_Cart_Speed || (int)SpeedOfCart < Min_Cart_Speed)
                {
                    UnjointAll();
                }

            }
            else if (Max_Cart_Speed != 0 && Min_Cart_Speed == 0)
            {
                if ((int)SpeedOfCart > Max_Cart_Speed)
                {
                    UnjointAll();
                }
            }
            else if (Min_Cart_Speed != 0 && Max_Cart_Speed == 0)
            {
                if ((int)SpeedOfCart < Min_Cart_Speed)
                {
                    UnjointAll();
                }
            }
            else if(GetComponent<Track>().TrackAbsoluteEnd== Cart.gameObject.GetComponent<TrackCart>().CurrentTrack)
            {
                WarningText.text = " ";
            }
            // Both NextTrack and the piece after it must exist before they are checked for a
            // TrackSwitcher; otherwise Notify keeps its last text.
            if(GetComponent<Track>().NextTrack!=null && GetComponent<Track>().NextTrack.transform.GetComponent<Track>().NextTrack!=null)
            {
                if (GetComponent<Track>().NextTrack.transform.GetComponent<TrackSwitcher>() != null || GetComponent<Track>().NextTrack.transform.GetComponent<Track>().NextTrack.transform.GetComponent<TrackSwitcher>() != null)
                {
                    Notify.text = "Change Track";
                }
                else
                {
                    Notify.text = " ";
                }
            }
        }

        yield return new WaitForSeconds(0.01f);
        StartCoroutine(SpeedTrack());

    }

    void UnjointAll()
    {
        // Derail latches, so the repeated per-tick checks call LevelFailed and start _Derail only
        // once.
        if (!Derail)
        {
            Derail = true;
            Manager.LevelFailed(1);
            StartCoroutine(_Derail());
        }
        

    }
    IEnumerator _Derail()
    {
        // The count of cars under the cart's parent is taken before the one-second wait.
        int totalcart = Cart.gameObject.transform.parent.childCount;
        yield return new WaitForSeconds(1f);
        Debug.Log(totalcart);
        for(int i =0;i<totalcart;i++)
        {
            if(Cart.gameObject.transform.parent.GetChild(i).GetComponent<TrackCart>()!=null)
            {
                Cart.gameObject.transform.parent.GetChild(i).GetComponent<TrackCart>().enabled = false;
            }
        }
    }
}
