using UnityEngine;

public class SpawnPlayers : MonoBehaviour {

	public GameObject player, slenderman;

	void Awake() {
		if (Network.peerType == NetworkPeerType.Client || Network.peerType == NetworkPeerType.Server) {
			// Online, each player is spawned networked with a random offset of up to 10 units on x
			// and z to avoid overlap.
			Network.Instantiate(player, this.transform.position + new Vector3(Random.Range(0,10),0,Random.Range(0,10)),Quaternion.identity,0);
			// The server spawns the creature across the network, so every peer's copy shares its view.
			if (Network.peerType == NetworkPeerType.Server) Network.Instantiate(slenderman, GameObject.Find("SpawnSlender").transform.position, Quaternion.identity, 0);
		}else{
			Instantiate(player, transform.position, Quaternion.identity);
			Instantiate(slenderman, GameObject.Find("SpawnSlender").transform.position, Quaternion.identity);
		}
	}

	void Update () {
	}
}
