/*
 * Toggles the player's flashlight with a key, drains its intensity while it is on, and picks a
 * battery texture from the charge left. Start must run first: it caches the light's starting
 * intensity, which serves as the 100% mark for the battery display. The toggle only enables or
 * disables the Light, so the intensity is kept while the light is off.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour {

	public KeyCode ToggleFlashlight;
	public AudioClip Sound;
	public float DecreaseIntensity;
	public Texture2D BatteryFull, Battery3Quarter, BatteryMiddle, Battery1Quarter, BatteryEmpty;

	private GameObject flashlight;
	private AudioSource audioSource;
	private bool flashEnabled;
	private float initialIntensity;
	private float PercentageBattery;
	private GameObject BatteryTexture;

	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		BatteryTexture = GameObject.Find("Battery").gameObject;
		flashEnabled = true;
		flashlight = transform.Find("lightPlayer").gameObject;
		// Reference for the percentage; a later intensity higher than this would read above 100
		// and still show BatteryFull.
		initialIntensity = flashlight.light.intensity;
	}

	void Update () {
		if (Input.GetKeyDown(ToggleFlashlight)) {
			audio.PlayOneShot(Sound);
			if (flashEnabled)
			{
				flashEnabled = false;
			}else
			{
				flashEnabled = true;
			}
			flashlight.light.enabled = flashEnabled;
		}
		if (flashEnabled && flashlight.light.intensity > 0)
		{
			// Drain per second is half of DecreaseIntensity, and only while the light is switched
			// on.
			flashlight.light.intensity -= Time.deltaTime * DecreaseIntensity / 2;
		}
		// The flare shows only while the light has charge, so a recharge elsewhere turns it back on.
		transform.Find("lightPlayer").GetComponent<LensFlare>().enabled = flashlight.light.intensity > 0;

			//Affiche la batterie
		PercentageBattery = (int)(flashlight.light.intensity / initialIntensity * 100);
		// The int cast truncates: initial 1.2 and current 0.29 give 24.16, so 24, which is at most
		// 25 and shows Battery1Quarter.
		if (PercentageBattery <= 0)
		{
			BatteryTexture.guiTexture.texture = BatteryEmpty;
		}else if (PercentageBattery <= 25)
		{
			BatteryTexture.guiTexture.texture = Battery1Quarter;
		}else if (PercentageBattery <= 50)
		{
			BatteryTexture.guiTexture.texture = BatteryMiddle;
		}else if (PercentageBattery <=75)
		{
			BatteryTexture.guiTexture.texture = Battery3Quarter;
		}else
		{
			BatteryTexture.guiTexture.texture = BatteryFull;
		}
	}
}
