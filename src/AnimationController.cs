using UnityEngine;
using System.Collections;
 
/// <summary>
/// Picks the walk, run or idle clip from the input and tracks sprint fatigue.
/// </summary>
public class AnimationController : MonoBehaviour 
{

	//Animation clips
	public AnimationClip Walking;
    public AnimationClip Running;
	public AnimationClip Idle;

	//Checks for if each animation or action is happing
	private bool _Running = false;
    private bool _Walking = false;
	private bool _Tired = false;
	private bool _Idle = true;

	private float sprintSaturation;//Fatigue when running
	private Movement MovementCtrl;
    private Animation AnimCtrl;

	//Debugging
    public string CurrentAnimState;
	private bool firstTime = true;
	
    void OnDisable()//When scripts are disabled
	{
		_Walking = false;
		_Running = false;
		_Idle = true; //Default State for the player (Nothing is happening)
    }

	//Start
	void Start () 
	{
		sprintSaturation = 0f;
		MovementCtrl = (Movement)GetComponent("Movement");
        AnimCtrl = (Animation)GetComponent("Animation");
	}

	// Update is called once per frame
	void Update () 
	{
		//Check for any form of movement and triggers the Respective animation
		if (Input.GetAxis ("Vertical") < 0 && Input.GetKey(MovementCtrl.Running) || (Input.GetAxis ("Vertical") < 0 && Input.GetAxis ("Horizontal") < 0 && Input.GetKey(MovementCtrl.Running)) || (Input.GetAxis ("Vertical") < 0 && Input.GetAxis ("Horizontal") > 0 && Input.GetKey(MovementCtrl.Running)))
		{
			//Walk Backwards Animation
			AnimCtrl.CrossFade(Walking.name);
			CurrentAnimState = Walking.name;

			_Walking = true;
			_Idle = false;
			_Running = false;
		}
		
		else if (Input.GetAxis ("Vertical") > 0 && Input.GetKey(MovementCtrl.Running) && !_Tired)
		{
			//Run Animation
			AnimCtrl.CrossFade(Running.name);
			CurrentAnimState = Running.name;

			_Running = true;
			_Walking = false;
            _Idle = false;
		}
		
		else if (Input.GetAxis ("Horizontal") < 0 || Input.GetAxis ("Horizontal") > 0 
		         || Input.GetAxis ("Vertical") > 0 || Input.GetAxis ("Vertical") < 0)
		{
			//Walk Animation
			AnimCtrl.CrossFade(Walking.name);
			CurrentAnimState = Walking.name;

			_Walking = true;
			_Idle = false;
			_Running = false;
		}	
		else
		{
			//Idle Animation
			_Idle = true;
			_Walking = false;
			_Running = false;
			AnimCtrl.CrossFade(Idle.name);
			CurrentAnimState = Idle.name;

		}
		
		//Running tiredness script
		if (_Running && sprintSaturation <= 10) 
		{
			sprintSaturation += Time.deltaTime / 1.5f;
		}

		// While tired, fatigue does not fall; sprint() resets it to 0 at the end of the pause
		// instead.
		if (!_Running && sprintSaturation >= 0 && !_Tired) 
		{
			sprintSaturation -= Time.deltaTime / 2f;
		}

		// firstTime keeps the coroutine from starting again on every frame while fatigue is at or
		// above 10.
		if (sprintSaturation >= 10 && firstTime) 
		{
			StartCoroutine("sprint");
			firstTime = false;
		}
	}//End of the Update

	//Character taking a breather after overworking
	IEnumerator sprint() 
	{
		_Tired = true;
		transform.Find("Breathing").audio.Play ();
		// The player cannot run for 15 seconds while the breathing sound plays.
		yield return new WaitForSeconds (15f);
		sprintSaturation = 0;
		_Tired = false;
		firstTime = true;
	}

	//Animation checks for other scripts

	#region Anim Checks
    public bool isRunning{ get{ return _Running; } }
    public bool isWalking{ get{ return _Walking; } }
    public bool isIdle{ get{ return _Idle; } }
	#endregion
}
