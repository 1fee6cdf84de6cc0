/*
 * Sets up each spawned player by ownership. In a network game, a copy owned by another peer loses
 * its input, camera, listener and gameplay scripts and is renamed, so only its synced state shows.
 * The owned copy, and the player in offline play, hide their pelvis renderer and wrench from their
 * own camera. Both kinds of networked copy are tagged Player.
 */
using UnityEngine;

public class PlayerOnline : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Network.peerType == NetworkPeerType.Client || Network.peerType == NetworkPeerType.Server)
		{
			if(!networkView.isMine)
			{
				// Disabling itself too means this copy does nothing more here.
				GetComponent<PlayerOnline>().enabled = false;
				GetComponent<Movement>().enabled = false;
				GetComponent<AnimationController>().enabled = false;
				GetComponent<FirstPerson>().enabled = false;
				GetComponent<ScaryLookingSounds>().enabled = false;
				GetComponent<Flashlight>().enabled = false;
				GetComponent<AudioSource>().enabled = false;
				GetComponent<Death>().enabled = false;
				GetComponent<ScriptCollecter>().enabled = false;
				GetComponent<LadderManager>().enabled = false;
				GetComponent<BatteryManager>().enabled = false;
				GetComponent<Battery>().enabled = false;
				// Turning these off leaves one active camera and audio listener per peer, those of
				// its own player.
				transform.Find("Camera").camera.enabled = false;
				transform.Find("Camera").GetComponent<AudioListener>().enabled = false;
				// The new name keeps GameObject.Find("Player(Clone)") in other scripts pointed at
				// the local player.
				transform.name = "otherPlayer";
				transform.tag = "Player";
			}else{
				transform.tag = "Player";
				transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").renderer.enabled = false;
				transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").transform.Find ("Bip001 Spine").transform.Find ("Bip001 Spine1").transform.Find ("Bip001 Neck").transform.Find ("Bip001 R Clavicle").transform.Find ("Bip001 R UpperArm").transform.Find ("Bip001 R Forearm").transform.Find ("Bip001 R Hand").transform.Find ("wrench").renderer.enabled = false;

			}
		}else{
			transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").renderer.enabled = false;
			transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").transform.Find ("Bip001 Spine").transform.Find ("Bip001 Spine1").transform.Find ("Bip001 Neck").transform.Find ("Bip001 R Clavicle").transform.Find ("Bip001 R UpperArm").transform.Find ("Bip001 R Forearm").transform.Find ("Bip001 R Hand").transform.Find ("wrench").renderer.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Unity calls this on the server when a client leaves. It logs the client's IP address, drops
	/// that client's buffered RPCs and destroys the objects it instantiated over the network.
	/// </summary>
	void OnPlayerDisconnected(NetworkPlayer player){
		Debug.Log(player.ipAddress + " s'est déconnecté :(");
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
}
