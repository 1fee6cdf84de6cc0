/*
 * Places five building prefabs at spawn points chosen at random by name in Start. Offline, the
 * buildings are instantiated at once. On a server, the chosen positions and rotations go out in
 * one SpawnBuilds RPC to all peers, the server included, so every machine builds the same layout.
 * Clients still look up their own random points in Start, but they instantiate nothing there and
 * only build what the server's RPC sends.
 */
using UnityEngine;

public class BuildsSpawner : MonoBehaviour {
	
	public GameObject Church;
	public GameObject Factory;
	public GameObject OldHouse;
	public GameObject Station;
	public GameObject Workshop;

	// Use this for initialization
	void Start () {

		/*We localize all the spawn object for the buildings in the scene*/
		GameObject SpawnChurch = GameObject.Find("SpawnChurch0" + Random.Range(1, 3));
		// With int arguments the upper bound of Random.Range is excluded. Church, OldHouse and
		// Station therefore pick 01 or 02, Factory picks 01 to 03, and Workshop always gets
		// "SpawnWorkshop01".
		GameObject SpawnFactory = GameObject.Find("SpawnFactory0" + Random.Range(1, 4));
		GameObject SpawnOldHouse = GameObject.Find("SpawnOldHouse0" + Random.Range(1, 3));
		GameObject SpawnStation = GameObject.Find("SpawnStation0" + Random.Range(1, 3));
		GameObject SpawnWorkshop = GameObject.Find("SpawnWorkshop0" + Random.Range(1, 2));

		if(Network.peerType == NetworkPeerType.Disconnected){
			/*We instantiate the different constructions in random places in the scene*/
			Instantiate(Church, SpawnChurch.transform.position, SpawnChurch.transform.rotation);
			Instantiate(Factory, SpawnFactory.transform.position, SpawnFactory.transform.rotation);
			Instantiate(OldHouse, SpawnOldHouse.transform.position, SpawnOldHouse.transform.rotation);
			Instantiate(Station, SpawnStation.transform.position, SpawnStation.transform.rotation);
			Instantiate(Workshop, SpawnWorkshop.transform.position, SpawnWorkshop.transform.rotation);
		} else if(Network.peerType == NetworkPeerType.Server){
			// Only position and rotation pairs are sent, and they go in a fixed order that
			// SpawnBuilds reads back parameter by parameter.
			networkView.RPC("SpawnBuilds", RPCMode.All, SpawnChurch.transform.position, SpawnChurch.transform.rotation,
			                SpawnFactory.transform.position, SpawnFactory.transform.rotation,
							SpawnOldHouse.transform.position, SpawnOldHouse.transform.rotation,
							SpawnStation.transform.position, SpawnStation.transform.rotation,
							SpawnWorkshop.transform.position, SpawnWorkshop.transform.rotation);
		}
	}

	[RPC]
	private void SpawnBuilds(Vector3 churchPos, Quaternion churchRot, Vector3 FactoryPos, Quaternion FactoryRot,
				Vector3 OldHousePos, Quaternion OldHouseRot, Vector3 StationPos, Quaternion StationRot, Vector3 WorkshopPos, Quaternion WorkshopRot){
		Instantiate(Church, churchPos, churchRot);
		Instantiate(Factory, FactoryPos, FactoryRot);
		Instantiate(OldHouse, OldHousePos, OldHouseRot);
		Instantiate(Station, StationPos, StationRot);
		Instantiate(Workshop, WorkshopPos, WorkshopRot);
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
