/*
 * Moves a passenger toward Target while canWalk is set. On arrival it either sits down, parenting
 * itself to Target and starting a repeating riding check, or, when walkIn is false, goes idle
 * under its original parent. While riding, Riding waits 1–2 seconds, reads the speed of the first
 * child of GameManager.Player, and plays a hand-raise animation and a PassengerAi clip above 7.
 * Below 5 it stops the audio, then restarts itself.
 */
using UnityEngine;
using System.Collections;

public class AIBehave : MonoBehaviour
{
	[HideInInspector] public bool canWalk;
	public Transform Target;
	private float dist;
	
	[HideInInspector] public bool walkIn;
	private Animation anim;
	private bool seated;
	private Transform realParent;
	private Transform player;
	
	public int stationnumber;
	
	private PassengerAi AI;

	
	void Start ()
	{
		walkIn = true;
		seated = false;
		anim = transform.GetComponent<Animation>();
		realParent = transform.parent;
		AI = (PassengerAi)FindObjectOfType(typeof(PassengerAi));
		// GameManager.Player must already be assigned when this Start runs, or this lookup throws.
		player = GameManager.Player.transform.GetChild(0);
	}
	
	void Update ()
	{
		// Once seated on the way in and no longer walking, handfly is played backwards (speed -1),
		// restarted whenever it stops.
		if (canWalk == false && seated == true && walkIn == true)
		{
			if(anim.IsPlaying("handfly") == false)
			{
				anim["handfly"].speed = -1;
				anim.CrossFade("handfly");
			}
		}
		
		if (canWalk == true && Target != null)
		{
			anim.CrossFade("walk");
			// Walks at 1 unit per second toward Target.
			transform.position = Vector3.MoveTowards(transform.position, Target.position, 1 * Time.deltaTime);
			transform.LookAt(Target);
			
			dist = Vector3.Distance(Target.position, transform.position);
			
			// Within 0.1 units the rotation snaps to Target's, since Slerp with t = 1 returns
			// Target.rotation. Within 0.001 the walk ends in Sit.
			if(dist < 0.1)
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, Target.rotation, 1);				
				
				if (dist < 0.001)
				{
					if(walkIn == false)
						anim.CrossFade("Idle");
				
					Sit();
				}
			}
		}
	}
	
	void Sit()
	{
		// On the way in, seated stops Sit from repeating. On the way out it runs every time it is
		// called.
		if(seated == false || walkIn == false)
		{
			if(walkIn == true)
			{
				seated = true;
				anim.CrossFade("sitting");
				transform.parent = Target;
				StartCoroutine(Riding());
			}
			else if(walkIn == false)
			{
				anim.CrossFade("Idle");
				transform.parent = realParent;
			}
			
			canWalk = false;
		}
	}
	
	// check Bus speed and play audio from the seats
	public IEnumerator Riding ()
	{
		yield return new WaitForSeconds(Random.RandomRange(1f, 2f));
		
			Vector3 velocity = player.GetComponent<Rigidbody>().velocity;
		
			// Between 5 and 7 neither branch runs, so the current sound and animation carry on.
			if(velocity.magnitude > 7)
			{
				anim["handfly"].speed = 1;
				anim.CrossFade("handfly");
				
				// The int overload excludes the upper bound, so this is 0 or 1. A 0 plays
				// people[1] on the passenger's own source, and a 1 plays people[0] on the parent
				// seat's source.
				int playrandom = Random.Range(0, 2);
				
				if(playrandom == 0)
				{
					if(GetComponent<AudioSource>() != null)
					{
						GetComponent<AudioSource>().clip = AI.people[1];
						GetComponent<AudioSource>().Play();
					}
				}
				else
				{
					if(transform.parent.GetComponent<AudioSource>() != null)
					{
						transform.parent.GetComponent<AudioSource>().clip = AI.people[0];
						transform.parent.GetComponent<AudioSource>().Play();
					}
				}
			}
			else if(player.GetComponent<Rigidbody>().velocity.magnitude < 5)
			{
				if(transform.parent.GetComponent<AudioSource>() != null)
				{
					transform.parent.GetComponent<AudioSource>().Stop();
				}
				if(GetComponent<AudioSource>() != null)
				{
					GetComponent<AudioSource>().Stop();
				}
			}
		
			// Each pass starts a new coroutine, so the check repeats every 1–2 seconds.
			StartCoroutine(Riding());
	}
}
