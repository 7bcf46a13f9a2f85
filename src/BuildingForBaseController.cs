/*
 * Tints a placement preview green or red on each physics step, based on canBuild. Removing the
 * component, directly or through the DisableComponent RPC, finalizes the building. OnDestroy
 * enables BuildingId and every listed collider and resets the tint to white. For a door, it also
 * activates the joint and parents the door to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingForBaseController : MonoBehaviour {

	public bool canBuild;
	public Renderer rnd;
	public Collider[] llider;

	public bool itsDoor;
	public GameObject joint;
	public GameObject door;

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

		for (int i = 0; i < llider.Length; i++) 
		{
			llider [i].enabled = true;
		}

		if (itsDoor) 
		{
			joint.SetActive (true);
			door.transform.SetParent (joint.transform);
		}
			

		rnd.material.color = Color.white;
	}
}
