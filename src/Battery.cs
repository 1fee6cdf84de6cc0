/*
 * Each frame, casts a ray up to 4 units along the child "Camera"'s forward direction. If it hits
 * an object tagged "Battery" on the frame the left mouse button goes down, it adds one to
 * BatteryManager's count and removes that pickup: offline it destroys the object directly, and
 * online it asks every peer to do so.
 */
using UnityEngine;

public class Battery : MonoBehaviour {

	private RaycastHit hit;
	private Transform playerCam;
	private BatteryManager batteryManager;

	// Use this for initialization
	void Start () {
		playerCam = transform.Find ("Camera").transform;
		batteryManager = GetComponent<BatteryManager>();
	}
	
	// Update is called once per frame
	void Update () {
		//Récupérer la batterie avec le raycast
		if(Physics.Raycast(new Ray(playerCam.position, playerCam.TransformDirection(Vector3.forward)), out hit, 4) && hit.transform.tag == "Battery" && Input.GetMouseButtonDown(0))
		{
			batteryManager.nbBattery++;
			if(Network.peerType == NetworkPeerType.Disconnected){
				Destroy(hit.transform.gameObject);
			} else {
				if(Network.peerType == NetworkPeerType.Client || Network.peerType == NetworkPeerType.Server){
					// Only the object's name travels in the RPC, and each peer finds the pickup
					// with GameObject.Find, so pickups need matching names on every peer.
					networkView.RPC("DestroyBattery", RPCMode.All, hit.transform.name);
				}
			}
		}
	
	}

	[RPC]
	private void DestroyBattery(string nameObject){
		Destroy (GameObject.Find(nameObject).gameObject);
	}
}
