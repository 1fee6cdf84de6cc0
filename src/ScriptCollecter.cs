/*
 * Lets the player collect pages. Each frame it casts a 7-unit ray forward from the Camera child,
 * and a left click on an object whose name contains "Page" collects it. Online, GetFile runs on
 * every peer, including the collector, and the other peers also get a message. Offline, the same
 * steps run locally. Each page adds one to PossededPage and 6 to PercentageOfSpawnSlender on
 * SlenderTP.
 */
using UnityEngine;
using System.Collections;

public class ScriptCollecter : MonoBehaviour {

	public AudioClip PageSound, SoundScary;
	Vector3 forwardDir;
	RaycastHit hit;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		forwardDir = transform.Find("Camera").TransformDirection (Vector3.forward);
		if (Physics.Raycast (new Ray (transform.Find("Camera").transform.position, forwardDir), out hit, 7))
		{
			if(hit.transform.name.Contains("Page"))
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(Network.peerType == NetworkPeerType.Client || Network.peerType == NetworkPeerType.Server)
					{
						// The collector picks the delay once (Random.Range with ints excludes the
						// upper bound, so 1 to 3), so every peer waits the same time. Peers find
						// the page by name, so they need the same object names.
						networkView.RPC("GetFile", RPCMode.All, hit.transform.name, hit.transform.position, Random.Range(1,4));
						// Others only, so the collector doesn't see the message.
						networkView.RPC("ShowMessage", RPCMode.Others);
					}else{
						AudioSource.PlayClipAtPoint(PageSound, hit.transform.position);
						StartCoroutine("PlaySound", Random.Range(1,4));
						Destroy(hit.transform.gameObject);
						GameObject.Find("SlenderPerso(Clone)").GetComponent<SlenderTP>().PercentageOfSpawnSlender += 6;
						GameObject.Find("PagesManager").GetComponent<PageManager>().PossededPage++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the scary clip at this player's position after the given delay.
	/// </summary>
	IEnumerator PlaySound(int delay)
	{
		yield return new WaitForSeconds(delay);
		AudioSource.PlayClipAtPoint(SoundScary, transform.position);
	}

	[RPC]
	void GetFile(string GoToDelete, Vector3 loc, int delay)
	{
		//Playing sound of collect
		AudioSource.PlayClipAtPoint(PageSound, loc);
		StartCoroutine("PlaySound", delay);
		
		//Delete all and possed it
		Destroy(GameObject.Find(GoToDelete));
		// Done on every peer, so each copy of the count and spawn value stays in step.
		GameObject.Find("SlenderPerso(Clone)").GetComponent<SlenderTP>().PercentageOfSpawnSlender += 6;
		GameObject.Find("PagesManager").GetComponent<PageManager>().PossededPage++;
	}

	[RPC]
	void ShowMessage()
	{
		// No message once the count has reached PageToHave.
		if (GameObject.Find("PagesManager").GetComponent<PageManager>().PossededPage < GameObject.Find("PagesManager").GetComponent<PageManager>().PageToHave)
		{
			// The pages left are computed from the current count: with 8 to find and 5 held it
			// reads "3 pages left", in white, size 30, for 2 seconds.
			StartCoroutine(Functions.ShowMessage("Someone picked a page ! ("+(GameObject.Find("PagesManager").GetComponent<PageManager>().PageToHave - GameObject.Find("PagesManager").GetComponent<PageManager>().PossededPage) + " pages left)",Color.white, 30, 2));
		}
	}
}
