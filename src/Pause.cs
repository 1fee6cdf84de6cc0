/*
 * Escape toggles pause and plays the menu tweens. Every frame it then applies the state: while
 * paused it frees the cursor and disables the local player's control scripts and the screamer, and
 * otherwise it reverses all of that. Its public methods are called from the pause menu.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	public bool isOnPause;

	GameObject player;
	bool inversedAxe;

	void Start () {
		// Found once. In network games PlayerOnline renames the copies of other peers, so this
		// name matches only the local player.
		player = GameObject.Find("Player(Clone)").gameObject;	
	}

	void Update()
	{
		// Each frame the toggle's value is copied into GlobalVars.invertedAxeY.
		GlobalVars.invertedAxeY = GameObject.Find ("CheckMouseAxis").GetComponent<UIToggle>().value;
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isOnPause)
			{
				GameObject.Find("PauseBackground").GetComponent<TweenAlpha>().PlayReverse();
				GameObject.Find("PauseMenu").GetComponent<TweenScale>().PlayReverse();
				GameObject.Find ("OptionMenu").GetComponent<TweenScale>().PlayForward();
			}else{
				GameObject.Find("PauseBackground").GetComponent<TweenAlpha>().PlayForward();
				GameObject.Find("PauseMenu").GetComponent<TweenScale>().PlayForward();
			}
			// The flag is flipped only after the tweens were picked from its old value.
			isOnPause = !isOnPause;
		}
		if (isOnPause)
		{
			Screen.showCursor = true;
			Screen.lockCursor = false;
			player.GetComponent<AnimationController>().enabled = false;
			player.GetComponent<Movement>().enabled = false;
			player.GetComponent<FirstPerson>().enabled = false;
			player.GetComponent<Flashlight>().enabled = false;
			player.GetComponent<ScriptCollecter>().enabled = false;
			GameObject.Find("_Screamer").GetComponent<Screamers>().enabled = false;
			
		}else{
			Screen.showCursor = false;
			Screen.lockCursor = true;
			player.GetComponent<AnimationController>().enabled = true;
			player.GetComponent<Movement>().enabled = true;
			player.GetComponent<FirstPerson>().enabled = true;
			player.GetComponent<Flashlight>().enabled = true;
			player.GetComponent<ScriptCollecter>().enabled = true;
			GameObject.Find("_Screamer").GetComponent<Screamers>().enabled = true;
		}
	}

	//Functions for menu pause
	public void SetNotPause()
	{
		// No tweens are played here. The next Update sees the cleared flag and turns the scripts
		// back on.
		isOnPause = false;
	}

	public void SetAmbianceVolume(float volume)
	{
		GameObject.Find("_MusicManager").GetComponent<AudioSource>().volume = volume;
	}

	public void SetMouseSensitivity(float sensitivity)
	{
		player.GetComponent<FirstPerson>().mouseSensitivity = sensitivity;
	}

	public void InvertMouseAxis(bool value)
	{
		GlobalVars.invertedAxeY = value;
	}

	public void QuitLevel()
	{
		isOnPause = false;
		// Both load scene 0; online the networked player is removed and the peer disconnects first.
		if (Network.peerType == NetworkPeerType.Disconnected)
		{
			Application.LoadLevel(0);
		}else
		{
			// Removes the local player across the network before disconnecting.
			Network.Destroy(GameObject.Find ("Player(Clone)").gameObject);
			Network.Disconnect();
			Application.LoadLevel(0);
		}
	}
}
