/*
 * Destroys this bonfire locally 90 seconds after it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonfireController : Photon.MonoBehaviour {

	void Start () 
	{
		StartCoroutine (Timer ());
	}

	IEnumerator Timer()
	{
		yield return new WaitForSeconds (90);
		Destroy (gameObject);
	}
}
