/*
 * Grows the object from zero to targetScale over speed seconds, starting in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class YolkScalling : MonoBehaviour {

	public Vector3 targetScale;

	public float speed;
	// Use this for initialization
	void Start () {
		StartCoroutine (ScaleUp ());
	}


	IEnumerator ScaleUp()
	{
		float count=0;
		// Lerp clamps count/speed at 1 and then returns exactly targetScale, which ends the loop.
		while(transform.localScale != targetScale)
		{
			transform.localScale = Vector3.Lerp (Vector3.zero,targetScale, count/speed);
			count += Time.deltaTime;
			yield return null;
		}

	}
}
