using UnityEngine;

public class RandomSounds : MonoBehaviour {

	public GameObject[] ObjectsToSpawn;
	public int PercentageOfSpawnSound = 50;
	public float delay = 10f;
	// Use this for initialization
	void Start () {
		// First attempt comes after delay seconds, then one each delay seconds.
		InvokeRepeating("SpawnObject", delay, delay);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void SpawnObject()
	{
		Debug.Log("Tentative de spawn object");
		// The roll is 0 to 100, so at 50, 51 of 101 rolls succeed.
		if (PercentageOfSpawnSound >= Random.Range(0, 101))
		{
			Debug.Log("Tentative réussie !");
			GameObject spawned = Instantiate(ObjectsToSpawn[Random.Range(0,ObjectsToSpawn.Length)], transform.position, Quaternion.identity) as GameObject;
			// Each spawned sound object is removed after 50 seconds so they do not pile up.
			Destroy(spawned,50.0f);
		}
	}
}
