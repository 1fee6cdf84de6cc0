using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the stalker between tagged spawners; in networked play the server draws all random values
/// and sends them so every peer places him identically.
/// </summary>
public class Slender : MonoBehaviour {

	public int TrySpawnEvery = 40; //will try to spawn slender every TrySpawnEvery seconds
	public int PercentageOfSlenderSpawn = 25; //will try to spawn slender every TrySpawnEvery seconds with PercentageOfSlenderSpawn% chance
	
	float TimeSlenderLookUs; //random time between min and max
	Vector3 initialSpawn;	//slender base spawn
	Vector3 fwd;
	Vector3 right;	//for verif if slender is in front of player
	Vector3 posSlender;	//coord where slender spawn
	Vector3 directionToPlayer;
	
	int serverPercentageRnd;	//chance to spawn slender, between 0 and 100
	int syncPercentageRnd;
	
	GameObject[] serverSpawners;	//table with all spawners
	float serverLookUs;
	
	Vector3 serverCoord;	//posSlender sent to client
	System.IO.MemoryStream o = new System.IO.MemoryStream();
	Vector3 syncedCoord;	//alias of posSlender
	
	PageManager pageManager;
	
	int serverSpawnerRnd;	//random spawner between all exemple spawner 1 to 9 before update in content and story
	int syncSpawnerRnd;
	public GameObject[] syncSpawners;
	
	float syncedLookUs;
	
	GameObject[] spawners;	//table to set the pages stories and content we want to use
	
	object data;
	GameObject cam;
	int rndSpawner;
	RaycastHit hit;
	GameObject[] players;
	
	/// <summary>
	/// Run in Start because "Player(Clone)", "SpawnSlender" and "PagesManager" must already exist.
	/// </summary>
	void Start () { 	//awake didn't work because it need to take objects that are initialized only in lobby scene
		initialSpawn = GameObject.Find("SpawnSlender").transform.position; //set initial slender position
		pageManager = GameObject.Find("PagesManager").GetComponent<PageManager>(); //to access pages content and story for each zones
		
		transform.position = initialSpawn;	//respawn slender at "SpawnSlender" position at the very begenning
		transform.Find("Body").transform.position = initialSpawn;	//move his body also
		
		cam = GameObject.Find("Player(Clone)").transform.Find("Camera").gameObject;	//used to verif if player is looking at slender
		
		if(Network.peerType == NetworkPeerType.Server)	//init for multi
		{
			players = GameObject.FindGameObjectsWithTag("Player"); //seek all players in the world
			spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerEasy");//seek only from SlenderSpawnerEasy spawners
			// Only the server schedules attempts; clients react to the RPCs it sends.
			InvokeRepeating("SlenderSpawnsMulti", TrySpawnEvery, TrySpawnEvery); //invoke slender spawn every TrySpawnEvery seconds
		}
		else if(Network.peerType == NetworkPeerType.Client ||	//init for client
				Network.peerType == NetworkPeerType.Server)
		{
			Debug.Log("Client");
			///client only follows the server, but CorrigeSlenderFalls indexes its own spawners
			spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerEasy");
		}
		else	//init for solo
		{
			//no init other than SlenderSpawnerEasy spawners
			spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerEasy");//as we don't know how to seek for performance, we seek only from SlenderSpawnerEasy spawners
			InvokeRepeating("SlenderSpawns", TrySpawnEvery, TrySpawnEvery); //invoke slender spawn every TrySpawnEvery seconds
		}
	}

	void Update () 
	{
		// A downward ray of 4 units finding nothing means the body is off the ground, so it is
		// moved back onto a spawner.
		if (!Physics.Raycast(new Ray(transform.Find("Body").transform.position, transform.Find("Body").transform.TransformDirection(-Vector3.up)), 4))
		{
			if (Network.peerType == NetworkPeerType.Server)
			{
				rndSpawner = Random.Range(0, spawners.Length);
				// The server picks the index and sends it to all so every peer moves to the same
				// spawner; this uses the array found in Start.
				networkView.RPC("CorrigeSlenderFalls", RPCMode.All, rndSpawner);
			}
			else if (Network.peerType == NetworkPeerType.Disconnected)
			{
				rndSpawner = Random.Range(0, spawners.Length);
				transform.position = spawners[rndSpawner].transform.position;
				transform.Find("Body").transform.position = spawners[rndSpawner].transform.position;
			}
		}	
		
		directionToPlayer = GameObject.Find("Player(Clone)").transform.position - transform.position;
		// Flattening y keeps the body upright while turning to face the player.
		directionToPlayer = new Vector3(directionToPlayer.x,0,directionToPlayer.z);
		transform.Find("Body").transform.rotation = Quaternion.LookRotation(directionToPlayer);
	}

	[RPC]
	void CorrigeSlenderFalls(int RandomTP) 
	{
		// Indexes this peer's own spawners array, so peers must find the spawners in the same
		// order for the index to mean the same place.
		transform.position = spawners[RandomTP].transform.position;
		transform.Find("Body").transform.position = spawners[RandomTP].transform.position;

	}

	void SlenderSpawnsMulti()	//called on all peers
	{
		if(Network.peerType == NetworkPeerType.Server)				//set var on server only
		{		
			// Spawner tier follows pages held: 0-2 easy, 3-5 medium, 6-8 hard, then very hard
			// while below PageToHave; at or above it the previous array is reused.
			if(pageManager.PossededPage < 3)		//again, set a spawner array with the right spawner tag according to the story advance
			{
				serverSpawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerEasy");
				serverSpawnerRnd = Random.Range(0,serverSpawners.Length);
			}
			else if(pageManager.PossededPage < 6)
			{
				serverSpawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerMedium");
				serverSpawnerRnd = Random.Range(0,serverSpawners.Length);
			}
			else if(pageManager.PossededPage < 9)
			{
				serverSpawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerHard");
				serverSpawnerRnd = Random.Range(0,serverSpawners.Length);
			}
			else if(pageManager.PossededPage < pageManager.PageToHave)
			{
				serverSpawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerVeryHard");
				serverSpawnerRnd = Random.Range(0,serverSpawners.Length);
			}
			serverPercentageRnd = Random.Range(0,101);	//random chance to spawn
			// With TrySpawnEvery 40 the watch time is between 12 and 36 seconds.
			serverLookUs = Random.Range(TrySpawnEvery*0.3f,TrySpawnEvery*0.9f);	//random time watching before spawn teleport if not seen
			serverCoord = serverSpawners[serverSpawnerRnd].transform.position;	//set serverCoord and var to be sent
			// SetSync is sent before SlenderSpawns so peers have the new values when the spawn RPC
			// runs.
			networkView.RPC("SetSync", RPCMode.All, serverPercentageRnd, serverSpawnerRnd,serverLookUs,serverCoord);	//synchro all peers and stock var
		}
		// Sent from every peer that reaches this; only the server schedules this method.
		networkView.RPC("SlenderSpawns", RPCMode.All);	//call ienumerator on all peers
	}
	
	[RPC]
	void SetSync(int percentageSlender, int SpawnerID, float LookUs, Vector3 syncCoord)	//called on every peer, server included
	{
		syncPercentageRnd = percentageSlender;
		syncSpawnerRnd = SpawnerID;
		syncedLookUs = LookUs;
		syncedCoord = syncCoord;
	}
	[RPC]
	void SlenderSpawns()
	{
		Debug.Log(serverPercentageRnd + ", client rnd : " + syncPercentageRnd + " Spawner n (serveur) : " + serverSpawnerRnd + ", client : " + syncSpawnerRnd);
		Debug.Log("Slenderman spawn tenté...");
		
		if(Network.peerType == NetworkPeerType.Client ||	//multi, for client and server
				Network.peerType == NetworkPeerType.Server)
		{
			// A roll of 0 to 100 at or below the percentage spawns; at 25 that is 26 values of
			// 101.
			if(PercentageOfSlenderSpawn >= syncPercentageRnd)	//spawn if random is inferior to rate, rate is the max
			{
				// Checked on each peer against its own local player camera.
				if(IsObjectLookingAtSlender(70))	//if looking, dont teleport
				{
					Debug.Log("Il vous regarde, pas pu spawn");
				}
				else		//if not seeing, spawn slender at syncCoord, wait syncedLookUs and teleport to initial if not seen
				{
					Debug.Log("SLENDERMAN SPAWN MULTI");
					posSlender = syncedCoord;	//spawn is set in syncCoord
					transform.position = posSlender;
					transform.Find("Body").position = posSlender;
					StartCoroutine("SpawnSlender", syncedLookUs);	//launch the wait sequence
				}
			}
		}
		
		else //solo, teleport only if don't see and chance is respected
		{
			if (PercentageOfSlenderSpawn >= Random.Range (0, 101))	//spawn if randomw is inferior to rate, rate is the max
			{
				if(IsObjectLookingAtSlender(70))	//if looking, dont teleport
				{
					Debug.Log("Il vous regarde, pas pu spawn");
				}
				else	//if not seeing, spawn slender at random position between all spawners, wait and teleport to initial if not seen
				{
					Debug.Log("SLENDER SPAWN SOLO");
					if(pageManager.PossededPage < 3)	//again, set a spawner array with the right spawner tag according to the story advance
					{
						spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerEasy");
					}
					else if(pageManager.PossededPage < 6)
					{
						spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerMedium");
					}
					else if(pageManager.PossededPage < 9)
					{
						spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerHard");
					}
					else if(pageManager.PossededPage < pageManager.PageToHave)
					{
						spawners = GameObject.FindGameObjectsWithTag("SlenderSpawnerVeryHard");
					}
					
					// Position is chosen only when a spawn happens, using the tier for the current
					// page count.
					posSlender = spawners[Random.Range(0,spawners.Length)].transform.position;	//set random coord from all spawners at random
					transform.position = posSlender;
					transform.Find("Body").position = posSlender;
					// Solo watch time ranges 30% to 80% of the interval, 12 to 32 seconds at 40.
					StartCoroutine("SpawnSlender", Random.Range(TrySpawnEvery*0.3f,TrySpawnEvery*0.8f));	//launch the wait sequence	
				}
			}
		}
	}
	
	/// <summary>
	/// After the delay the stalker stays if seen, otherwise returns to the initial spawn.
	/// </summary>
	IEnumerator SpawnSlender(float delay)	//wait the second delay after spawn for verif if player is looking, then teleport again if not seen
	{
		Debug.Log("Démarrage de la co routine");
		yield return new WaitForSeconds(delay);
		if(IsObjectLookingAtSlender(70))	//if looking, stay spawned
		{
			Debug.Log("Il vous regarde, pas pu spawn");
		}
		else //if not seen, teleport to initial position
		{
			Debug.Log("Slender vous a regardé entre 3 et 8s, re téléportation à son spawn (" + delay + "s)");
			
			transform.position = initialSpawn;	//teleport to initial
			transform.Find("Body").position = initialSpawn;
		}
	}
	
	bool IsObjectLookingAtSlender(float rayDistance)
	{
		// Only layer 8 can be hit, and a hit counts only when the object is named "Body".
		int layerMask = 1 << 8;
		// Looked up at each check, once the other players' copies are renamed, so it is this peer's camera.
		cam = GameObject.Find("Player(Clone)").transform.Find("Camera").gameObject;
		Vector3 forward = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward);
		// Nine rays fan out from the camera along the player's facing, from straight ahead to
		// about 48 degrees each side (x offset 1.1 over z 2).
		Vector3 forwardStrafe = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-0.25f,0,1));
		Vector3 forwardStrafe2 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(0.25f,0,1));
		Vector3 forwardStrafe3 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-0.5f,0,1));
		Vector3 forwardStrafe4 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(0.5f,0,1));
		Vector3 forwardStrafe5 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-0.75f,0,1));
		Vector3 forwardStrafe6 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(0.75f,0,1));
		Vector3 forwardStrafe7 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-1.1f,0,1));
		Vector3 forwardStrafe8 = GameObject.Find("Player(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(1.1f,0,1));
		
		// The first ray to hit stops the chain, so hit holds that ray's result.
		if (Physics.Raycast(new Ray(cam.transform.position, forward), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe7), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe8), out hit, rayDistance, layerMask)  || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe), out hit, rayDistance, layerMask)  || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe2), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe3), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe4), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe5), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(cam.transform.position, forwardStrafe6), out hit, rayDistance, layerMask))
		{
			if(hit.transform.name != "Body"){return false;}
			return true;
		} 
		return false;
	}
}
