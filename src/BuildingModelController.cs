/*
 * Checks during placement whether a building model rests on arena ground, and reports the result
 * through the canBuild flag of the NetworkPlayer on the object named me. A coroutine runs on each
 * physics step while build is true. DisableComponent enables the box colliders and destroys this
 * component, whose OnDestroy enables BuildingId and restores a white tint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingModelController : MonoBehaviour {

	public Transform[] chekPoinsts;
	public bool build;
	public bool buildIt;
	public BoxCollider[] llider;

	private NetworkPlayer nPlayer;
	private Renderer rnd;

	void Awake()
	{
		rnd = GetComponentInChildren<Renderer> ();
	}
	void Start () 
	{
		nPlayer = GameObject.Find ("me").GetComponent<NetworkPlayer> ();
		build = true;
		StartCoroutine (Raycasts ());
	}

	IEnumerator Raycasts()
	{
		while (build) 
		{
			if (!buildIt) 
			{
				// Red until all four checkpoints see "Arena" ground in this pass.
				nPlayer.canBuild = false;
				rnd.material.color = Color.red;
				RaycastHit hitOne;

				// Rays of 0.75 units are cast one after another. A ray is cast only after the
				// previous one hit Arena, so a miss at checkpoint 0 skips the other three.
				// canBuild stays false unless all four hit.
				if (Physics.Raycast (chekPoinsts [0].position, Vector3.down, out hitOne, 0.75f)) 
				{
					if (hitOne.collider.CompareTag ("Arena")) 
					{
						RaycastHit hitTwo;
						if (Physics.Raycast (chekPoinsts [1].position, Vector3.down, out hitTwo, 0.75f)) 
						{
							if (hitTwo.collider.CompareTag ("Arena")) 
							{
								RaycastHit hitThree;
								if (Physics.Raycast (chekPoinsts [2].position, Vector3.down, out hitThree, 0.75f)) 
								{
									if (hitThree.collider.CompareTag ("Arena")) 
									{
										RaycastHit hitFour;
										if (Physics.Raycast (chekPoinsts [3].position, Vector3.down, out hitFour, 0.75f)) 
										{
											if (hitFour.collider.CompareTag ("Arena")) 
											{
												nPlayer.canBuild = true;
												rnd.material.color = Color.green;
											}
										}
									}
								}
							}
						}
					} 
				}
			}
			else 
			{
				// When buildIt is set, the model shows green without casting rays and leaves
				// canBuild as it was last set.
				rnd.material.color = Color.green;
			}
		
			yield return new WaitForFixedUpdate ();
		}
	}

	public void DisableComponent()
	{
		for (int i = 0; i < llider.Length; i++) 
		{
			llider [i].enabled = true;
		}
			
		Destroy (this);
	}

	void OnDestroy()
	{
		GetComponent<BuildingId> ().enabled = true;
		rnd.material.color = Color.white;

	}
}
