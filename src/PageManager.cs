/*
 * Shows the page count and reacts once it reaches PageToHave. It then sets HasAllPages, shows
 * "HELP!" and starts the end sound once, guarded by firstTime. The server sends the sound to every
 * peer as an RPC. Offline play runs it locally, and a client only waits for the server's RPC.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NetworkView))]
public class PageManager : MonoBehaviour {

	/// <summary>
	/// ScriptCollecter raises this count by one for each page taken.
	/// </summary>
	public int PossededPage = 0;
	public int PageToHave = 8;
	GUIText textDisplay;
	public AudioClip AmbianceAllPages;
	public bool HasAllPages;
	AudioSource[] audios;
	bool firstTime;

	// Use this for initialization
	void Start () {
		firstTime = true;
		textDisplay = GameObject.Find("nbPage").GetComponent<GUIText>();
		audios = GameObject.Find("_MusicManager").GetComponents<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		textDisplay.text = "Pages : "+GameObject.Find("PagesManager").GetComponent<PageManager>().PossededPage+"/"+GameObject.Find("PagesManager").GetComponent<PageManager>().PageToHave;
		if (GameObject.Find("PagesManager").GetComponent<PageManager>().PossededPage >= GameObject.Find("PagesManager").GetComponent<PageManager>().PageToHave)
		{
			HasAllPages = true;
			textDisplay.text = "HELP!";
			if (firstTime)
			{
				if (Network.peerType == NetworkPeerType.Server)
				{
					networkView.RPC("ScaryEndSound", RPCMode.All);
				}else if (Network.peerType == NetworkPeerType.Disconnected){
					// The float is truncated, so the delay is mostly 1 to 7 seconds.
					StartCoroutine("PlaySound", (int)Random.Range(1f, 8f));
				}
				// This also runs on a client that sent nothing, so the server's RPC is its only
				// trigger.
				firstTime = false;
			}
		}
	}

	[RPC]
	void ScaryEndSound()
	{
		StartCoroutine("PlaySound", (int)Random.Range(1f, 5f));
	}

	/// <summary>
	/// Stops the first AudioSource on _MusicManager, waits, then plays the second, so that object
	/// needs at least two sources.
	/// </summary>
	IEnumerator PlaySound(int delay)
	{
		audios[0].Stop();
		yield return new WaitForSeconds(delay);
		audios[1].Play();
	}
}
