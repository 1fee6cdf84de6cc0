/*
 * Lets the player climb ladders. Each frame it casts a 0.5-unit ray forward from the Camera child.
 * On a Ladder-tagged hit it moves the controller by the vertical axis and sets isOnLadder, which
 * Movement reads to skip its own gravity and motion.
 */
using UnityEngine;

public class LadderManager: MonoBehaviour 
{
	GameObject cam;
	RaycastHit hit;
	GameObject[] ladders;

	CharacterController ChrCtrl;
	Vector3 dir;

	bool _isOnLadder;

	public float ladderSpeed = 2f;
	 
	void Start()
	{
		ChrCtrl = GetComponent<CharacterController>();
		cam = transform.Find("Camera").gameObject;
	}

	public bool isOnLadder
	{
		get { return _isOnLadder; }
	}

	void Update()
	{
		ladders = GameObject.FindGameObjectsWithTag("Ladder");
		if (ladders != null){
			if (Physics.Raycast(new Ray(cam.transform.position, cam.transform.TransformDirection(Vector3.forward)), out hit, .5f))
			{
				if (hit.transform.tag == "Ladder")
				{
					// While climbing, every ladder collider is made 12 tall.
					foreach (GameObject g in ladders){
						g.GetComponent<BoxCollider>().size = new Vector3(g.GetComponent<BoxCollider>().size.x, 12, g.GetComponent<BoxCollider>().size.z);
					}
					_isOnLadder = true;
					dir = new Vector3(0, Input.GetAxis("Vertical"), 0);
					ChrCtrl.Move(dir * ladderSpeed * Time.deltaTime);
				}else{
					_isOnLadder = false;
				}
			}else{
				_isOnLadder = false;
				// With nothing in front, all ladders go back to height 10.
				foreach (GameObject g in ladders){
						g.GetComponent<BoxCollider>().size = new Vector3(g.GetComponent<BoxCollider>().size.x, 10, g.GetComponent<BoxCollider>().size.z);
					}
			}

		}
	}
}
