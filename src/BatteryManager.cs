/*
 * Counts the player's batteries and shows the count in the "nbBattery" text each frame. One key
 * spends a battery to brighten the "lightPlayer" light. Another key drops a battery as a thrown
 * pickup: it is spawned locally when offline, or on every peer through the DropBattery RPC when
 * connected.
 */
using UnityEngine;

public class BatteryManager : MonoBehaviour {

	public float nbBattery = 0;
	public KeyCode UseBattery;
	public KeyCode DropKey;
	public GameObject BatteryPickup;
	private GUIText batteryText;
	private Light flashlight;
	
	// Use this for initialization
	void Start () {
		batteryText = GameObject.Find("nbBattery").guiText;
		flashlight = transform.Find("lightPlayer").light;
	}
	
	// Update is called once per frame
	void Update () {
		batteryText.text = "x " + nbBattery;



		if(Input.GetKeyDown(UseBattery))
		{
			if (nbBattery > 0)
			{
				// Only the intensity before the boost is checked, so it can pass 3 once: 2.8 + 0.4
				// gives 3.2.
				if(flashlight.intensity < 3f)
				{


					flashlight.intensity += 0.4f;

					nbBattery -= 1;
				}
				else
				{
					//Message "Battery is full"
					StartCoroutine(Functions.ShowMessage("Votre batterie est pleine !", Color.white, 30, 2f));
				}
			}
		}else if(Input.GetKeyDown(DropKey)){
			if(nbBattery > 0){
				nbBattery--;
				// The pickup appears one unit in front of the camera and gets an impulse of 4
				// along the camera's forward direction. The RPC sends that same position, rotation
				// and direction so every peer spawns an identical copy.
				if(Network.peerType == NetworkPeerType.Disconnected){
					GameObject bat =  (GameObject)Instantiate(BatteryPickup, transform.Find("Camera").position + transform.Find("Camera").TransformDirection(Vector3.forward), transform.Find("Camera").rotation);
					bat.rigidbody.AddForce(transform.Find("Camera").TransformDirection(Vector3.forward) * 4, ForceMode.Impulse);
				} else {
					networkView.RPC("DropBattery", RPCMode.All, transform.Find("Camera").position + transform.Find("Camera").TransformDirection(Vector3.forward), transform.Find("Camera").rotation, transform.Find("Camera").TransformDirection(Vector3.forward));
				}
			}
		}
	}

	[RPC]
	private void DropBattery(Vector3 playerPos, Quaternion playerRot, Vector3 forceDir){
		GameObject bat =  (GameObject)Instantiate(BatteryPickup, playerPos, playerRot);
		bat.rigidbody.AddForce(forceDir * 4, ForceMode.Impulse);
	}
}
