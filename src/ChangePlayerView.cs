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
		if (players.Length > 0)
		{
			// currentPlayer is never changed here, so the first player found is always viewed.
			players[currentPlayer].transform.Find("Camera").GetComponent<Camera>().enabled = true;
		}else{
			// With no living players left, scene 2 is loaded.
			Application.LoadLevel(2);
		}
	}
}
