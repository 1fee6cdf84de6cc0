/*
 * Resets the shared timer when the level starts. From then on it counts one second per second
 * while the local player is not dead.
 */
using UnityEngine;

public class LvlInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		for (int i = 0; i < GlobalVars.time.Length; i++)
		{
			GlobalVars.time[i] = 0;
		}
		// First call after 1 second, then once a second.
		InvokeRepeating("IncreaseTimer",1,1);
		InvokeRepeating("IncreaseSecond",1,1);
	}
	
	// Update is called once per frame
	void Update () {

	}

	void IncreaseTimer()
	{
		if (!GameObject.Find("Player(Clone)").GetComponent<Death>().Dead){
			GlobalVars.time[0]++;
		}
	}

	void IncreaseSecond()
	{
		if (!GameObject.Find("Player(Clone)").GetComponent<Death>().Dead)
		{
			GlobalVars.time[1]++;
			// Slot 1 wraps from 59 to 60 and then to 0, while slot 0 keeps counting, so 125
			// seconds give 2 minutes and 5 seconds in DeathMenu.
			if (GlobalVars.time[1] >= 60)
			{
				GlobalVars.time[1] = 0;
			}
		}
	}
}
