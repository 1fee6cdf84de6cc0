/*
 * Shows on-screen messages. ShowMessage is a coroutine, so a caller must pass it to StartCoroutine
 * (as ScriptCollecter does), or the text is never hidden. ShowErrorMessage sets the label text and
 * the fade timing before it plays the position tween.
 */
using UnityEngine;
using System.Collections;

public static class Functions {

	public static IEnumerator ShowMessage(string message, Color color, int fontSize, float delay)
	{
		//Affiche un message pendant un certain laps de temps
		GUIText texte = GameObject.Find("TextMessage").guiText;
		texte.enabled = true;
		texte.fontSize = fontSize;
		texte.color = color;
		texte.text = message;
		yield return new WaitForSeconds(delay);
		texte.enabled = false;
	}

	public static void ShowErrorMessage(string message, int duration, int fadingDuration)
	{
		GameObject.Find("ErrorMessage").GetComponent<UILabel>().text = message;
		GameObject.Find("ErrorMessage").GetComponent<TweenAlpha>().delay = duration;
		GameObject.Find("ErrorMessage").GetComponent<TweenAlpha>().duration = fadingDuration;
		GameObject. Find("ErrorMessage").GetComponent<TweenPosition>().PlayForward();
	}
}
