using UnityEngine;

public class SlenderMovement : MonoBehaviour {
	Vector3 direction;
	public float gravity = -30;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rebuilt each frame so only constant gravity is applied, keeping the body pressed to the
		// ground.
		direction = new Vector3(0,0,0);
		direction.y += gravity;
		GetComponent<CharacterController>().Move(direction*Time.deltaTime);
	
	}
}
