/*
 * Tints a water-building preview green or red on each physics step, based on canBuild. When the
 * component is destroyed, including through the DisableComponent RPC, OnDestroy enables BuildingId
 * and every collider in lliders and resets the color to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingForWater : MonoBehaviour {

	public Collider[] lliders;
	public Renderer rnd;

	public bool canBuild;

	void Start () 
	{
		StartCoroutine (TintPreview ());
	}

	IEnumerator TintPreview()
	{
		while (true) 
		{
			if (canBuild) 
			{
				rnd.material.color = Color.green;
			} 
			else 
			{
				rnd.material.color = Color.red;
			}

			yield return new WaitForFixedUpdate ();
		}
	}

	[PunRPC]
	public void DisableComponent()
	{
		Destroy (this);
	}

	void OnDestroy()
	{
		GetComponent<BuildingId> ().enabled = true;

		for (int i = 0; i < lliders.Length; i++) 
		{
			lliders [i].enabled = true;
		}

		rnd.material.color = Color.white;
	}
}
