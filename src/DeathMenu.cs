using UnityEngine;

public class DeathMenu : MonoBehaviour {

	public string[] phrases;
	int minutes, seconds;
	UILabel textDeath;

	// Use this for initialization
	void Start () {
		// time[0] counts total seconds, so it gives minutes; time[1] already wraps at 60.
		minutes = GlobalVars.time[0]/60;
		seconds = GlobalVars.time[1];
		textDeath = GameObject.Find("LabelDeath").GetComponent<UILabel>();
		//Replace in text <time> by the time to survive and <rnd_phrase> by a random phrase
		textDeath.text = textDeath.text.Replace("<TIME>", minutes + "m" + seconds + "s").Replace("<RND_PHRASE>", phrases[UnityEngine.Random.Range(0, phrases.Length)]);
	}

	public void ReturnMenu()
	{
		Application.LoadLevel(0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
