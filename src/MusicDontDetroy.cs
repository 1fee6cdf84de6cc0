/*
 * Keeps the GameObject it is attached to alive when a new scene loads.
 */
using UnityEngine;

public class MusicDontDetroy: MonoBehaviour 
{
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update () 
	{
	}
}
