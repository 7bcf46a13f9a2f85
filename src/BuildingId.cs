/*
 * Tags a building with its list id and prefab type; SetId announces the placement to other clients
 * by RPC and registers it locally.
 */
using UnityEngine;

public class BuildingId : MonoBehaviour {

    public int id;
    public int type;

	void Start () {
	
	}
	
   
    public void SetId()
    {
        GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<PhotonView>().RPC("OnBuilding", PhotonTargets.Others, type, transform.position, transform.eulerAngles);
        GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<BuildingController>().OnMeBuilding(type, transform.position, transform.eulerAngles, this);
    }
}
