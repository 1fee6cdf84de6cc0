/*
 * Synchronizes a networked player. Update snapshots the owner's state into fields, and
 * OnSerializeNetworkView sends them from the owner and applies them on every other peer. Each
 * packet begins with the Dead flag, which picks one of two layouts. A living player sends
 * position, rotation, light state, an animation code and light intensity. A dead one sends a
 * render flag and a camera tag.
 */
using UnityEngine;


public class PlayerSync : MonoBehaviour {
	
	private Vector3 position;
	private Quaternion rotation;
	bool flashEnabled = true;
	AnimationController AnimCtrl;
	bool renderEnabled = true;
	int tagCam;
	float playerIntensity;
	/// <summary>
	/// The animation code is 1 for idle, 2 for walk and 3 for run. It stays 0 until a known state
	/// is seen, and 0 changes nothing on receivers.
	/// </summary>
	int AnimStat = 0;
	
	void Start(){
		AnimStat = 0;
		AnimCtrl = GetComponent<AnimationController>();
	}
	
	void Update() {
		if (GetComponent<Death>().Dead)
		{
			renderEnabled = transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").renderer.enabled;
			// This overwrites the previous line, so the flag sent is the wrench's.
			renderEnabled = transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").transform.Find ("Bip001 Spine").transform.Find ("Bip001 Spine1").transform.Find ("Bip001 Neck").transform.Find ("Bip001 R Clavicle").transform.Find ("Bip001 R UpperArm").transform.Find ("Bip001 R Forearm").transform.Find ("Bip001 R Hand").transform.Find ("wrench").renderer.enabled;
			// A tag of 1 makes receivers retag this player.
			tagCam = 1;
		}else{
			tagCam = 0;
			playerIntensity = transform.Find ("lightPlayer").GetComponent<Light>().intensity;
			position = transform.position;
			rotation = transform.rotation;
			flashEnabled = transform.Find ("lightPlayer").GetComponent<Light>().enabled;
			if (AnimCtrl.CurrentAnimState == "idle")
			{
				AnimStat = 1;
			}
			else if (AnimCtrl.CurrentAnimState == "walk")
			{
				AnimStat = 2;
			}else if (AnimCtrl.CurrentAnimState == "run")
			{
				AnimStat = 3;
			}
		}
	}

	/// <summary>
	/// Unity calls this for the observed NetworkView. isWriting is true on the owner, and each
	/// other peer reads.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info){
		// The writer's Dead flag goes first, so the reader reads the layout that was written.
		bool dead = GetComponent<Death>().Dead;
		// On a reader this ref call replaces the local Dead value with the sender's.
		stream.Serialize(ref dead);
		//Si je suis le créateur : SEND
		if (stream.isWriting){
			// Fields are written in a fixed order; the reading branch must keep the same order and
			// types.
			if (!dead){
				stream.Serialize(ref position);
				stream.Serialize(ref rotation);
				stream.Serialize (ref flashEnabled);
				stream.Serialize (ref AnimStat);
				stream.Serialize (ref playerIntensity);
			}else{
				stream.Serialize (ref renderEnabled);
				stream.Serialize (ref tagCam);
			}
		}
		//Si je suis un autre joueur : RECEIVE
		else {
			// Here dead holds the sender's flag, so the reader follows the sender's layout even if
			// its local copy differs.
			if(!dead){
				// Values are read into locals and applied straight to this copy, without touching
				// its own snapshot fields.
				Vector3 receivedPosition = Vector3.zero;
				Quaternion receivedRotation = Quaternion.identity;
				bool receivedFlashEnabled = false;
				int receivedAnimStat = 0;
				float receivedPlayerIntensity = 0;
				
				
				stream.Serialize(ref receivedPosition);
				stream.Serialize(ref receivedRotation);
				stream.Serialize (ref receivedFlashEnabled);
				stream.Serialize (ref receivedAnimStat);
				stream.Serialize (ref receivedPlayerIntensity);
				
				transform.position = receivedPosition;
				transform.rotation = receivedRotation;
				transform.Find("lightPlayer").GetComponent<Light>().enabled = receivedFlashEnabled;
				// The flare follows the received on/off state.
				transform.Find ("lightPlayer").GetComponent<LensFlare>().enabled = receivedFlashEnabled;
				transform.Find ("lightPlayer").GetComponent<Light>().intensity = receivedPlayerIntensity;
				
				// Codes outside 1 to 3 leave the current animation running.
				switch(receivedAnimStat)
				{
					case 1 :
						animation.CrossFade("idle");
						break;
					case 2 :
						animation.CrossFade("walk");
						break;
					case 3 :
						animation.CrossFade("run");
						break;
				}

			}else{
				bool receivedRenderEnabled = false;
				int receivedCamTag = 0;
				stream.Serialize(ref receivedRenderEnabled);
				stream.Serialize(ref receivedCamTag);
				// Hides or shows the dead player's body and wrench as the owner reported.
				transform.Find("Bip001").transform.Find ("Bip001 Pelvis").renderer.enabled = receivedRenderEnabled;
				transform.Find ("Bip001").transform.Find ("Bip001 Pelvis").transform.Find ("Bip001 Spine").transform.Find ("Bip001 Spine1").transform.Find ("Bip001 Neck").transform.Find ("Bip001 R Clavicle").transform.Find ("Bip001 R UpperArm").transform.Find ("Bip001 R Forearm").transform.Find ("Bip001 R Hand").transform.Find ("wrench").renderer.enabled = receivedRenderEnabled;
				if (receivedCamTag == 1)
				{
					// The new tag takes this body out of FindGameObjectsWithTag("Player"), which
					// ChangePlayerView uses to choose a player to watch.
					transform.tag = "OtherPlayersDead";
				}
			}
		}
	}
}
