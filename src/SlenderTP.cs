/*
 * Teleports the creature to a spawner chosen by how many pages are held, then sends it back to its
 * start point if it has not seen the player after a random wait. In solo play the roll is made
 * locally on a timer. In a networked game only the server runs the timer; it picks a spawner
 * position, a roll and a wait and sends them by RPC to every peer, itself included, so all peers
 * move together. Each peer then runs the wait and the sight check against its own scene.
 */
using UnityEngine;
using System.Collections;

public class SlenderTP : MonoBehaviour {
	public float TrySpawnEvery = 10f; //will try to spawn slender every TrySpawnEvery seconds
	/// <summary>
	/// A roll passes only when it is strictly below this value: with 32, rolls 0 to 31 pass, which
	/// is 32 of 101.
	/// </summary>
	public int PercentageOfSpawnSlender = 32; //will try to spawn slender every TrySpawnEvery seconds with PercentageOfSpawnSlender% chance
	GameObject[] spawners;
	GameObject cam;
	Vector3 initialSpawn;
	Vector3 directionToPlayer;
	RaycastHit hit;
	PageManager pageManager;
	
	void Start () {
		cam = GameObject.Find("Player(Clone)").transform.Find("Camera").gameObject;
		initialSpawn = GameObject.Find("SpawnSlender").transform.position;
		transform.position = initialSpawn;
		pageManager = GameObject.Find("PagesManager").GetComponent<PageManager>();
		
		if (Network.peerType == NetworkPeerType.Disconnected)	//solo
		{
			InvokeRepeating("SlenderSpawnSolo", TrySpawnEvery, TrySpawnEvery);
		}
		else if(Network.peerType == NetworkPeerType.Server)	//Multi server
		{
			// Clients start no timer and only react to the server's RPC.
			InvokeRepeating("RPCSlenderMulti", TrySpawnEvery, TrySpawnEvery);
		}
	}
	void Update () 
	{
		directionToPlayer = GameObject.Find("Player(Clone)").transform.position - transform.position;
		// Dropping the vertical part turns the creature only about the Y axis toward the player.
		directionToPlayer = new Vector3(directionToPlayer.x,0,directionToPlayer.z);
		transform.rotation = Quaternion.LookRotation(directionToPlayer);
	}
	
	void SlenderSpawnSolo()
	{
		if (PercentageOfSpawnSlender > Random.Range (0, 101))
		{
			SetSpawners();
			transform.position = spawners[Random.Range(0,spawners.Length)].transform.position;
			// At the default of 10 seconds, the wait falls between 3 and 8 seconds.
			StartCoroutine(SpawnSlender(Random.Range(TrySpawnEvery*0.3f,TrySpawnEvery*0.8f)));
		}
	}
	
	[RPC]
	void SlenderSpawnsMulti(Vector3 coord, int chance, float TimeLookUs)
	{
		// The roll arrives from the server, so every peer passes or fails it together.
		if (PercentageOfSpawnSlender > chance)
		{
			transform.position = coord;
			StartCoroutine(SpawnSlender(TimeLookUs));
		}
	}
	
	void RPCSlenderMulti()
	{
		
		SetSpawners();
		networkView.RPC("SlenderSpawnsMulti", RPCMode.All, spawners[Random.Range(0,spawners.Length)].transform.position, Random.Range(0, 101),Random.Range(TrySpawnEvery*0.3f,TrySpawnEvery*0.8f));
	}

	IEnumerator SpawnSlender(float delay)
	{
		Debug.Log("Démarrage de la co routine");
		yield return new WaitForSeconds(delay);
		if(IsObjectLookingAtSlender(70))
		{
			Debug.Log("Il vous regarde, pas pu spawn");
		}
		else
		{
			Debug.Log("Slender vous a regardé entre 3 et 8s, re téléportation à son spawn (" + delay + "s)");
			transform.position = initialSpawn;
		}
	}
	
	bool IsObjectLookingAtSlender(float rayDistance)
	{
		// Only colliders on layer 11 can stop a ray.
		int layerMask = 1 << 11;
		// Rays start at the creature and fan out along its facing, toward the player it turns to.
		Vector3 forward = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward);
		// Each offset is added to forward, giving local directions such as (-0.25, 0, 2). The
		// outermost, (±1.1, 0, 2), lie about 29 degrees off the facing, so the nine rays cover
		// roughly 58 degrees.
		Vector3 forwardStrafe = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-0.25f,0,1));
		Vector3 forwardStrafe2 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(0.25f,0,1));
		Vector3 forwardStrafe3 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-0.5f,0,1));
		Vector3 forwardStrafe4 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(0.5f,0,1));
		Vector3 forwardStrafe5 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-0.75f,0,1));
		Vector3 forwardStrafe6 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(0.75f,0,1));
		Vector3 forwardStrafe7 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(-1.1f,0,1));
		Vector3 forwardStrafe8 = GameObject.Find("SlenderPerso(Clone)").transform.TransformDirection(Vector3.forward + new Vector3(1.1f,0,1));
		
		if (Physics.Raycast(new Ray(transform.position, forward), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(transform.position, forwardStrafe7), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(transform.position, forwardStrafe8), out hit, rayDistance, layerMask)  || Physics.Raycast(new Ray(transform.position, forwardStrafe), out hit, rayDistance, layerMask)  || Physics.Raycast(new Ray(transform.position, forwardStrafe2), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(transform.position, forwardStrafe3), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(transform.position, forwardStrafe4), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(transform.position, forwardStrafe5), out hit, rayDistance, layerMask) || Physics.Raycast(new Ray(transform.position, forwardStrafe6), out hit, rayDistance, layerMask))
		{
			// hit holds the first ray in the || chain that struck something, so a non-player
			// collider there gives false even if a later ray would reach the player.
			if(hit.transform.tag != "Player"){return false;}
			return true;
		} 
		return false;
	}
	
	void SetSpawners()
	{
		// Spawner sets follow PossededPage: under 3 easy, under 6 medium, under 9 hard, then very
		// hard below PageToHave. When no branch matches, spawners keeps whatever the last call
		// set.
		if(pageManager.PossededPage < 3)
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
	}
}
