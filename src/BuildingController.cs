/*
 * Keeps a numbered list of placed buildings shared through Photon. A local placement is added by
 * OnMeBuilding. The OnBuilding RPC instantiates types[type] on other clients, sends the copy
 * DisableComponent and adds it. Both paths give the building the next index as its id. When a
 * player joins, the master client replays every building to that player, one RPC per physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingController : Photon.MonoBehaviour
{
    public int BuildingCount;
    public GameObject[] types;
    public List<BuildingId> _buildings = new List<BuildingId>();

    void Awake()
    {

    }
    [PunRPC]
    public void OnBuilding(int type, Vector3 pos, Vector3 rot)
    {
        // A missing array, an out-of-range index or an empty slot is ignored, so such an RPC
        // spawns nothing.
        if (types == null || type < 0 || type >= types.Length || types[type] == null)
            return;
        GameObject obj = Instantiate(types[type], pos, Quaternion.Euler(rot));
        obj.transform.SendMessage("DisableComponent");
        _buildings.Add(obj.GetComponent<BuildingId>());
        // Uses BuildingCount as the index, which matches the list position only while every add
        // goes through these two methods.
        _buildings[BuildingCount].id = BuildingCount;

        BuildingCount++;
    }

    public void OnMeBuilding(int type, Vector3 pos, Vector3 rot, BuildingId building)
    {
        _buildings.Add(building);
        _buildings[BuildingCount].id = BuildingCount;

        BuildingCount++;
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            StartCoroutine(SendMeLisst(newPlayer));
        }
    }
    IEnumerator SendMeLisst(PhotonPlayer target)
    {
        for (int i = 0; i < _buildings.Count; i++)
        {
            // Sent only to the joining player, using each building's current position and
            // rotation.
            photonView.RPC("OnBuilding", target, _buildings[i].type, _buildings[i].transform.position, _buildings[i].transform.eulerAngles);
            print("Build: "+_buildings[i].type +" ; "+ _buildings[i].transform.position + " pos. " + _buildings[i].transform.eulerAngles + " rot.");
            yield return new WaitForFixedUpdate();
        }
    }
}
