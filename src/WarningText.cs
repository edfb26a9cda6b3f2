/*
 * Shows toast-style warnings through one shared instance. Awake keeps the first instance as
 * warning and destroys the GameObject of any later one. Each ShowWarning call waits until no toast
 * is showing, then slides the text in, holds it for the given duration (3 seconds by default) and
 * slides it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarningText : MonoBehaviour {

	public static WarningText warning;

	public Text text;

	public TweenPosition tween;

	public bool Toasted;

	void Awake()
	{
		if (warning == null) {
			warning = this;
		} else {
			Destroy (gameObject);
		}
	}

	public void ShowWarning(string warningText)
	{
		StartCoroutine (DisplayToaster(warningText,3f));
	}

	public void ShowWarning(string warningText,float duration)
	{
		StartCoroutine (DisplayToaster(warningText,duration));
	}

	IEnumerator DisplayToaster(string warningText,float duration)
	{
		// Every waiting call stays here until Toasted is false, so toasts show one at a time.
		yield return new WaitUntil (() => !Toasted);
		text.text = warningText;
		Toasted = true;
		tween.PlayForward ();
		yield return new WaitForSeconds (duration);
		tween.PlayReverse ();
		Toasted = false;
	}

	/// <summary>
	/// The hint methods play the tween without touching Toasted or the text.
	/// </summary>
	public IEnumerator DisplayHint(){
		yield return null;
		tween.PlayForward();
	}

	public IEnumerator HideHint(){
		yield return null;
		tween.PlayReverse ();
	}

}
