/*
 * Plays footstep sounds for the player's feet. Entering a stone, wood or dirt trigger loads that
 * surface's walk and run clips into the first two AudioSource components and starts both. Each
 * frame, Update picks which one is heard by setting volumes from the walk, run and ladder state
 * read off the player.
 */
using UnityEngine;

public class FootsSounds : MonoBehaviour {

	public AudioClip WalkingOnDirt;
	public AudioClip RunningOnDirt;
	public AudioClip WalkingOnStone;
	public AudioClip RunningOnStone;
	public AudioClip WalkingOnWood;
	public AudioClip RunningOnWood;
	public AudioClip Ladder;
	RaycastHit hit;
	LadderManager ladderManager;
	Movement movementManager;
	AudioSource[] AudioComponents;
	GameObject player;
	AnimationController AnimCtrl;
	// Use this for initialization
	void Start () {
// Index 0 carries the walking or ladder clip and index 1 the running clip, so this object needs at
// least two AudioSource components.
AudioComponents = GetComponents<AudioSource>();
		movementManager = GameObject.Find("Player(Clone)").GetComponent<Movement>();
		AnimCtrl = GameObject.FindGameObjectWithTag("Player").GetComponent("AnimationController") as AnimationController;
		ladderManager = GameObject.Find("Player(Clone)").transform.GetComponent<LadderManager>();
	}
	
	// Update is called once per frame
	void Update () {
		// Walking is checked before running, so if both flags are set the walking clip is the one
		// heard.
		if (AnimCtrl.isWalking && ladderManager.isOnLadder == false)
			{ 
			AudioComponents[1].volume = 0f;
			AudioComponents[0].volume = 0.5f;
			}
		else if (AnimCtrl.isRunning && ladderManager.isOnLadder == false) 
			{
			AudioComponents[0].volume = 0f;
			AudioComponents[1].volume = 0.5f;
			}
		else if (ladderManager.isOnLadder == true && Input.GetAxis("Vertical") > 0 || ladderManager.isOnLadder == true && Input.GetAxis("Vertical") < 0)
			{
			AudioComponents[0].volume = 0.5f;
			AudioComponents[1].volume = 0f;
			}
		else
			{
			AudioComponents[0].volume = 0;
			AudioComponents[1].volume = 0;
			}

	}
		void 	OnTriggerEnter (Collider other)
	{
		Debug.Log(other.transform.name);
		// Touching the stalker's trigger kills the player these feet belong to before any floor
		// handling.
		if(other.transform.name == "SlenderPerso(Clone)")
		{
			transform.parent.GetComponent<Death>().Dead = true;
		}
		if(other.transform.tag == "FloorStone")
		{
			
			AudioComponents[0].clip = WalkingOnStone;
			AudioComponents[1].clip = RunningOnStone;
			AudioComponents[0].Play();
			AudioComponents[1].Play();
		}
		else if(other.transform.tag == "FloorWood")
		{
			AudioComponents[0].clip = WalkingOnWood;
			AudioComponents[1].clip = RunningOnWood;
			AudioComponents[0].Play();
			AudioComponents[1].Play();
		}
		else if(other.transform.tag == "FloorDirt")
		{
			AudioComponents[0].clip = WalkingOnDirt;
			AudioComponents[1].clip = RunningOnDirt;
			AudioComponents[0].Play();
			AudioComponents[1].Play();
		}
		else if(other.transform.tag == "FloorMetal")
		{
			// Only source 0 gets a new clip here, so source 1 keeps the running clip of the last
			// floor entered.
			AudioComponents[0].clip = Ladder;
			AudioComponents[0].Play();
		} else if (other.transform.tag == "Ladder")
		{
			AudioComponents[0].clip = Ladder;
			AudioComponents[0].Play();
		}

	}
}
