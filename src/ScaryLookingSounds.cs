/*
 * Fans nine rays across the camera's view each frame; if the first ray to hit anything on the mask
 * hits the object named SlenderPerso(Clone), Update sets the flicker flag, shifts NoiseEffect
 * grain and may play a random clip. Two timers started in Start run FlashTick, which reads that
 * flag, and soundInterval, which re-arms firstTime. Any other result clears the flag and lets
 * grain fall toward 0.2.
 */
using UnityEngine;

public class ScaryLookingSounds : MonoBehaviour
{
		public AudioClip[] HorrorsSound;
		public float reUseSoundAfter;

		private Vector3 dir;
		private Vector3 LeftDir;
		private Vector3 RightDir;
		private Vector3 QuartLeftDir;
		private Vector3 QuartRightDir;
		private Vector3 MiddleRightDir;
		private Vector3 MiddleLeftDir;
		private Vector3 ThreeQuartLeftDir;
		private Vector3 ThreeQuartRightDir;
	
		private bool flashFlickering;
		/// <summary>
		/// Set when a FlashTick call leaves the light off, so the light is switched back on after
		/// flickering stops.
		/// </summary>
		private bool flashFlickeredOff;

		private RaycastHit hit;
		private PageManager pageManager;
		private Light flashlight;
		private GameObject sun;
		private GameObject cam;

		/// <summary>
		/// When false, seeing the target lowers the grain instead of raising it.
		/// </summary>
		public bool CanDie = true;

		private bool firstTime = true;
		private int layerMsk = 768;
		private float rayDistance = 20f;
	
		/// <summary>
		/// Needs objects named PagesManager and Sun in the scene and children Camera and
		/// lightPlayer under this transform, or these lookups throw.
		/// </summary>
		void Start ()
		{
				flashFlickering = false;
				pageManager = GameObject.Find ("PagesManager").GetComponent<PageManager> ();
				cam = transform.Find ("Camera").gameObject;
				sun = GameObject.Find ("Sun").gameObject;
				flashlight = transform.Find ("lightPlayer").GetComponent<Light> ();
				InvokeRepeating ("soundInterval", reUseSoundAfter, reUseSoundAfter);
				// Toggles the flashlight twice a second; it only changes while flashFlickering is
				// set.
				InvokeRepeating ("FlashTick", 0.5f, 0.5f);

		}
	
		void Update ()
		{
				// Each side vector is forward plus (x, 0, 1), that is (x, 0, 2), mapped into world
				// space; x = 0.25 gives about 7 degrees off centre, 0.5 about 14, 0.75 about 21
				// and 1.1 about 29.
				dir = cam.transform.TransformDirection (Vector3.forward);
				QuartLeftDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (-0.25f, 0, 1));
				QuartRightDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (0.25f, 0, 1));
				MiddleLeftDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (-0.5f, 0, 1));
				MiddleRightDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (0.5f, 0, 1));
				ThreeQuartLeftDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (-0.75f, 0, 1));
				ThreeQuartRightDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (0.75f, 0, 1));
				LeftDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (-1.1f, 0, 1));
				RightDir = cam.transform.TransformDirection (Vector3.forward + new Vector3 (1.1f, 0, 1));
			
				// Debug lines only; the side vectors are not normalized, so their lines run past
				// 30 units, while the casts stop at rayDistance.
				Debug.DrawRay (cam.transform.position, dir * 30, Color.red);
				Debug.DrawRay (cam.transform.position, RightDir * 30, Color.red);
				Debug.DrawRay (cam.transform.position, LeftDir * 30f, Color.red);
				Debug.DrawRay (cam.transform.position, MiddleLeftDir * 30f, Color.red);
				Debug.DrawRay (cam.transform.position, MiddleRightDir * 30f, Color.red);
				Debug.DrawRay (cam.transform.position, QuartLeftDir * 30f, Color.red);
				Debug.DrawRay (cam.transform.position, QuartRightDir * 30f, Color.red);
				Debug.DrawRay (cam.transform.position, ThreeQuartLeftDir * 30f, Color.red);
				Debug.DrawRay (cam.transform.position, ThreeQuartRightDir * 30f, Color.red);
			

				// The OR stops at the first ray that hits, so hit holds only that ray's result; a
				// wall caught by the centre ray hides a target caught by a side ray.
				if (Physics.Raycast (new Ray (cam.transform.position, dir), out hit, rayDistance, layerMsk) || 
						Physics.Raycast (new Ray (cam.transform.position, LeftDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, RightDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, QuartLeftDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, QuartRightDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, MiddleLeftDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, MiddleRightDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, ThreeQuartLeftDir), out hit, rayDistance, layerMsk)
						|| Physics.Raycast (new Ray (cam.transform.position, ThreeQuartRightDir), out hit, rayDistance, layerMsk))
				{
						if (hit.transform.name == "SlenderPerso(Clone)")
						{
								flashFlickering = true;
								if (CanDie)
								{
										// Grain climbs 2 units per second while under 6; from 0.2
										// that takes about 2.9 s, and the last frame can push it
										// just past 6.
										if (cam.GetComponent<NoiseEffect> ().grainIntensityMin < 6f)
										{
												cam.GetComponent<NoiseEffect> ().grainIntensityMin += Time.deltaTime * 2f;
										}
								}
								else
								{
										if (cam.GetComponent<NoiseEffect> ().grainIntensityMin > 0.2f)
										{
												cam.GetComponent<NoiseEffect> ().grainIntensityMin -= Time.deltaTime * 2f;
										}
								}

								// Plays at most one clip per firstTime re-arm and only once a page
								// is held; the int Random.Range excludes Length, so any clip can
								// be picked.
								if (firstTime && pageManager.PossededPage > 0)
								{
										AudioSource.PlayClipAtPoint (HorrorsSound [Random.Range (0, HorrorsSound.Length)], transform.position);
										firstTime = false;
								}
						}
			
						else
						{
								flashFlickering = false;
				
				
								if (cam.GetComponent<NoiseEffect> ().grainIntensityMin > 0.2f)
								{
										cam.GetComponent<NoiseEffect> ().grainIntensityMin -= Time.deltaTime * 2f;
								}
						}
				}
				else
				{
						flashFlickering = false;

						if (cam.GetComponent<NoiseEffect> ().grainIntensityMin > 0.2f)
						{
								cam.GetComponent<NoiseEffect> ().grainIntensityMin -= Time.deltaTime * 2f;
						}
				}
		}

		/// <summary>
		/// Called every 0.5 s; while flickering, the light switches on each call, giving one on-off
		/// cycle per second.
		/// </summary>
		private void FlashTick ()
		{
				// A light left off when flashFlickering clears is toggled back on once more.
				if (flashFlickering || flashFlickeredOff)
				{
						flashlight.enabled = !flashlight.enabled;
						flashFlickeredOff = !flashlight.enabled;
				}
		}

		/// <summary>
		/// With reUseSoundAfter at 10, ticks fall at 10, 20 and 30 s, so a clip played at 12 s
		/// cannot repeat before 20 s.
		/// </summary>
		private void soundInterval ()
		{
				Debug.Log ("Modifying firstTime");
				firstTime = true;
		}
}
