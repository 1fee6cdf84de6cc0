using UnityEngine;

/// <summary>
/// Mouse look: yaw turns the body, and pitch tilts the camera, flashlight and remote view.
/// </summary>
public class FirstPerson : MonoBehaviour {
	
	// Camera Rotation
	private GameObject MainCam;
	private GameObject Light;

	private float verticalDirection;
	private float horizontalDirection;
	
	public float mouseSensitivity = 40.0f;
	public float minY = -80.0f;
	public float maxY = 60.0f;

	// Use this for initialization
	void Start () {
		// transform.Find returns null when the child is missing, so calling .gameObject on it
		// throws before the null check runs.
		if(transform.Find("lightPlayer").gameObject != null){
			Light = transform.Find("lightPlayer").gameObject;
		}
		MainCam = transform.Find("Camera").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		horizontalDirection += Input.GetAxis ("Mouse X") * mouseSensitivity * Time.deltaTime;
		// A positive pitch looks down, so the mouse moving up lowers the pitch to look up, unless inverted.
		if(!GlobalVars.invertedAxeY){
			verticalDirection -= Input.GetAxis ("Mouse Y") * mouseSensitivity * Time.deltaTime;
		} else {
			verticalDirection += Input.GetAxis ("Mouse Y") * mouseSensitivity * Time.deltaTime;
		}
		// Pitch is clamped between -80 and 60 degrees; yaw keeps adding up with no limit.
		verticalDirection = Mathf.Clamp(verticalDirection, minY, maxY);
		
		// The camera uses the body's yaw from the last frame, because transform.rotation is only
		// set afterwards.
		MainCam.transform.rotation = Quaternion.Euler (new Vector3 (verticalDirection, transform.localRotation.eulerAngles.y, 0.0f));
		Light.transform.rotation = Quaternion.Euler (new Vector3 (verticalDirection, transform.localRotation.eulerAngles.y, 0.0f));
		transform.Find("OtherPlayerView").rotation = Quaternion.Euler (new Vector3 (verticalDirection, transform.localRotation.eulerAngles.y, 0.0f));
		transform.rotation = Quaternion.Euler (new Vector3 (0.0f, horizontalDirection , 0.0f));
	}
}
