/*
 * Tints a ground-building preview green or red every frame, based on canBuild. DisableComponent
 * enables the collider and removes this component. OnDestroy then enables BuildingId, restores
 * white, and, for a fire, activates the fire object.
 */
using UnityEngine;

public class BuildingOnTerraController : MonoBehaviour {

	public bool canBuild;
	public Collider llider;
	public Renderer rnd;
	public bool itsFire;
	public GameObject fire;

	void Start () {
	}

	void Update () 
	{
		if (canBuild) 
		{
			rnd.material.color = Color.green;
		} 
		else 
		{
			rnd.material.color = Color.red;
		}
	}

	public void DisableComponent()
	{
		llider.enabled = true;
		Destroy (this);
	}

	void OnDestroy()
	{
		GetComponent<BuildingId> ().enabled = true;
		rnd.material.color = Color.white;

		if (itsFire) 
		{
			fire.SetActive (true);
		}
	}
}
