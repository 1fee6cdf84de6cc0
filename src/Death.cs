using UnityEngine;

/// <summary>
/// Detects the player's death through the noise effect and switches to the spectator or death
/// scene.
/// </summary>
public class Death : MonoBehaviour 
{

	public bool Dead;
	int SeePlayer;
	private AudioSource[] footSounds;
	private GameObject cameraManager;
	private GameObject[] players;

	public GameObject camDead;

	private bool firstTime = true;

	// Use this for initialization
	void Start () 
	{
		footSounds = transform.Find("Audio_foots").GetComponents<AudioSource>();
		cameraManager = GameObject.Find("CameraManager").gameObject;

	}
	
	// Update is called once per frame
	void Update () 
	{
		players = GameObject.FindGameObjectsWithTag("Player");


		// Death is reached when the grain intensity reaches 4.2.
		if (transform.Find("Camera").GetComponent<NoiseEffect>().grainIntensityMin >= 4.2f)
		{
			Dead = true;
		}

		if (Dead == true)
		{
			// The grain is reset so the next frame does not pass the death check again on its own.
			transform.Find("Camera").GetComponent<NoiseEffect>().grainIntensityMin = 0.2f;
			if(Network.peerType == NetworkPeerType.Disconnected){
				Application.LoadLevel("Death");
			}else{
				if(Network.peerType == NetworkPeerType.Client){
					// A client removes its own player on the network, then loads scene 2.
					Network.Destroy(this.gameObject);
					Application.LoadLevel(2);
				} else {
					if(Network.peerType == NetworkPeerType.Server){
						DeathOnline();
					}
				}
			}
		}
	}

	void DeathAction()
	{
	}

	/// <summary>
	/// The server cannot leave the session without ending it, so its player becomes a spectator
	/// instead. This runs on every frame after death.
	/// </summary>
	void DeathOnline(){
		SetInactivePlayer();

		networkView.RPC("DontRenderDeadPlayer", RPCMode.All);

		// The camera swap and HUD removal happen only once, so only one dead camera is created.
		if(firstTime){

			transform.Find("Camera").camera.enabled = false;
			transform.Find("Spawners").gameObject.SetActive(false);
		
			Instantiate(camDead);
			GameObject.Find("HUD").gameObject.SetActive(false);
			
			firstTime = false;
		}

		GameObject.Find("_DEAD_TEXT").guiText.enabled = true;

		foreach(AudioSource source in footSounds)
		{
			source.enabled = false;
		}

		// Once the dead player is the last one left, the death scene is loaded.
		if(players.Length == 1){
			Application.LoadLevel("Death");
		}
	}

	[RPC]
	private void DontRenderDeadPlayer(){
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("OtherPlayersDead")){
			go.transform.Find("Bip001").transform.Find("Bip001 Pelvis").renderer.enabled = false;
			go.transform.Find("Bip001").transform.Find("Bip001 Pelvis").transform.Find("Bip001 Spine").transform.
				Find("Bip001 Spine1").transform.Find("Bip001 Neck").transform.Find("Bip001 R Clavicle").transform.
					Find("Bip001 R UpperArm").transform.Find("Bip001 R Forearm").transform.Find("Bip001 R Hand").transform.
						Find("wrench").renderer.enabled = false;

			/*We change the tag of the camera of the dead players to make it appear in white on the map*/
			go.transform.Find("Camera").tag = "Untagged";
		}
	}
	
	/// <summary>
	/// Hides the local body and wrench, and turns off input and sound scripts so the dead player
	/// cannot act; PlayerSync stays on to send the dead state to the others.
	/// </summary>
	private void SetInactivePlayer()
	{
		transform.Find("Bip001").transform.Find("Bip001 Pelvis").renderer.enabled = false;
		transform.Find("Bip001").transform.Find("Bip001 Pelvis").transform.Find("Bip001 Spine").transform.
			Find("Bip001 Spine1").transform.Find("Bip001 Neck").transform.Find("Bip001 R Clavicle").transform.
				Find("Bip001 R UpperArm").transform.Find("Bip001 R Forearm").transform.Find("Bip001 R Hand").transform.
					Find("wrench").renderer.enabled = false;

		/*We change the tag of the camera of the dead players to make it appear in white on the map*/
		transform.Find("Camera").tag = "Untagged";

		transform.Find("Camera").GetComponent<AudioListener>().enabled = false;

		GetComponent<PlayerOnline>().enabled = false;
		GetComponent<Movement>().enabled = false;
		GetComponent<AnimationController>().enabled = false;
		GetComponent<FirstPerson>().enabled = false;
		GetComponent<ScaryLookingSounds>().enabled = false;
		GetComponent<Flashlight>().enabled = false;
		GetComponent<ScriptCollecter>().enabled = false;
		GetComponent<LadderManager>().enabled = false;
		GetComponent<BatteryManager>().enabled = false;
		GetComponent<Battery>().enabled = false;
	}
}
