/*
 * When an object tagged Player enters this trigger, it plays the CricketSound object's TweenVolume
 * forward or in reverse, depending on that object's current AudioSource volume.
 */
using UnityEngine;

public class FadeSound : MonoBehaviour {
	public float FadeTime = 0.0F;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		
		if(other.transform.tag == "Player")
		{
			
			// A volume above 0.1 plays the tween forward; a volume of exactly 0.1 or below plays
			// it in reverse.
			if(GameObject.Find("CricketSound").GetComponent<AudioSource>().volume>0.1)
			{
				Debug.Log("entré");
				GameObject.Find("CricketSound").GetComponent<TweenVolume>().PlayForward();
			}
			else
			{
				GameObject.Find("CricketSound").GetComponent<TweenVolume>().PlayReverse();
			}	
				
		}
		
		
	}
	
}
