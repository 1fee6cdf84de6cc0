/*
 * When a Player-tagged collider enters, plays the clip once at the parent's position.
 */
using UnityEngine;

public class PlaySoundTrigger : MonoBehaviour
{
		public AudioClip soundToPlay;
		public float volume;

		void Start ()
		{

		}

		void Update ()
		{
		}

		void OnTriggerEnter (Collider other)
		{
				if (other.transform.tag != "Player")
				{
						return;
				}
				AudioSource.PlayClipAtPoint (soundToPlay, transform.parent.transform.position, volume);
				// Removes only this component, not its GameObject, so later entries play nothing.
				Destroy (this);
		}
}
