/*
 * Moves the player each frame from the input axes. Backward input is halved and running multiplies
 * speed by 1.5. While LadderManager reports climbing, it applies no gravity and no motion.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class Movement : MonoBehaviour {
	public float Speed = 4.0f;
	public KeyCode Right, Left, Forward, Backward, Running;
	public float gravity;
	Vector3 direction;
	CharacterController ChrCtrl;
	private float VertSpeed, HorizSpeed, defaultSpeed;
	AnimationController AnimCtrl;

	void Start ()
	{
		defaultSpeed = this.Speed;
		AnimCtrl = (AnimationController)GetComponent ("AnimationController");
		ChrCtrl = (CharacterController)GetComponent("CharacterController");
	}

	public Vector3 GetDirection
	{
		get {return direction;}
	}

	void Update ()
	{
		VertSpeed = Input.GetAxis("Vertical");
		HorizSpeed = Input.GetAxis("Horizontal");
		//Attenue la vitesse en arrière
		if (VertSpeed < 0)
		{
			// Full backward input of -1 becomes -0.5.
			VertSpeed = VertSpeed / 2;
		}
		if (AnimCtrl.isRunning)
		{
			Speed = defaultSpeed * 1.5f;
		}else
		{
			Speed = defaultSpeed;		
		}
		direction = new Vector3(HorizSpeed, 0, VertSpeed);
		//Orientate body to camera
		direction = transform.TransformDirection(direction);
		//Gravity going down
		if (!transform.GetComponent<LadderManager>().isOnLadder){
			direction.y -= gravity;
		}

		// Normalizing folds gravity into a unit vector. With no input the move is straight down,
		// and with forward input 1 and gravity 1 it is (0, -1, 1) divided by the square root of 2.
		direction.Normalize();
		if (!transform.GetComponent<LadderManager>().isOnLadder){
			// Default Speed 4 gives 16 units per second, or 24 when running.
			ChrCtrl.Move (direction * Speed * 4 * Time.deltaTime);
		}
	}
}
