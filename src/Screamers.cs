/*
 * Every TryEvery seconds, rolls for a jump scare while the "Player(Clone)" object is alive. On
 * success it hides the HUD, shows this object's GUI texture and plays the scream at the player for
 * half a second, then restores the HUD.
 */
using UnityEngine;
using System.Collections;

public class Screamers : MonoBehaviour {

	public float TryEvery;
	public int PercentageOfScreamer;
	private GameObject HUD;
	public AudioClip screamerSound;
	// Use this for initialization
	void Start () 
	{

		HUD = GameObject.Find("HUD").gameObject;
		
		InvokeRepeating("StartScreamer", TryEvery, TryEvery);
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void StartScreamer()
	{
		StartCoroutine(SpawnScreamer());
	}

	IEnumerator SpawnScreamer()
	{
		Debug.Log("screamer tenté");
		// The int roll is 0 to 100, so a PercentageOfScreamer of 30 succeeds on 31 of the 101
		// possible values.
		if (PercentageOfScreamer >= Random.Range(0, 101) && !GameObject.Find("Player(Clone)").GetComponent<Death>().Dead)
		{
			Debug.Log("screamer réussi");
			HUD.SetActive(false);
			guiTexture.enabled = true;
			AudioSource.PlayClipAtPoint(screamerSound, GameObject.Find("Player(Clone)").transform.position, 1);
			yield return new WaitForSeconds(0.5f);
			guiTexture.enabled = false;
			HUD.SetActive(true);
		}
		else
		{
			yield break;
		}
	}

}
