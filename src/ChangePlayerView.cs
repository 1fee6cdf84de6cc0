using UnityEngine;

public class ChangePlayerView : MonoBehaviour {

	GameObject[] players;
	Camera cam;
	int currentPlayer;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		players = GameObject.FindGameObjectsWithTag("Player");
		// This peer's own dead player keeps its tag for Death's count, so the first other player
		// is viewed.
		currentPlayer = System.Array.FindIndex(players, p => p.name != "Player(Clone)");
		if (currentPlayer >= 0)
		{
			players[currentPlayer].transform.Find("Camera").GetComponent<Camera>().enabled = true;
		}else{
			// With no living players left, scene 2 is loaded.
			Application.LoadLevel(2);
		}
	}
}
