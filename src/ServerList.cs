/*
 * Room list for the lobby. The coroutine waits 1 second, destroys the old rows and rebuilds them
 * from the room list, showing only rooms whose "Wd" property equals 1. It preselects the first
 * room and sizes the scroll content, then waits 10 seconds and starts itself again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ServerList : Photon.MonoBehaviour {	

	private Lobby lobby;
	public GameObject serverSlot;
	public Transform listParent;
	public List<GameObject> slots = new List<GameObject>();
	public RoomInfo[] info;
	private float y = -22.5f;	
	private float heigh = 300;

	// Use this for initialization
	void Start () {
		print (PhotonNetwork.countOfRooms);
		lobby = GetComponent <Lobby>();		
		StartCoroutine (UpdateList ());
	}
	
	IEnumerator UpdateList () {		
		yield return new WaitForSeconds (1);
		for (int i = 0; i < slots.Count; i++) {
			Destroy(slots[i]);
		}
		slots.Clear ();
		y = -22.5f;	
		heigh = 300;		
		// Resets the content to its base height before the rows are counted again.
		listParent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, heigh);		
		int b = 0;
		foreach (RoomInfo _room in PhotonNetwork.GetRoomList()) {	
			if (_room.customProperties.ContainsKey ("Wd") && _room.customProperties ["Wd"].Equals (1)) {
				GameObject _slot = Instantiate (serverSlot);
				slots.Add (_slot);
				_slot.transform.SetParent (listParent, false);
				_slot.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, y);
				_slot.GetComponent<ServerSlot> ().serverName        = _room.name;
				_slot.GetComponent<ServerSlot> ().playersCount      = _room.playerCount;
				// Row k sits at y = -22.5 - 45k; the third row (k = 2) is at -112.5.
				y -= 45f;
				// The first listed room is preselected, and joining is disabled when it holds 8
				// players, else enabled.
				if (b == 0) {	
					lobby.serverName = _room.name;
					if (_room.playerCount == 8) {			
						lobby.joinButton.interactable = false;	
					} else {
						lobby.joinButton.interactable = true;
					}
				}
				// The first five rows fit in the height of 300. Each row from the sixth on adds
				// 45, so seven rows give 390.
				if (b > 4) {
					heigh += 45;
					listParent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, heigh);
				}
				b++;
			}
		}
		// Joining is disabled when the server reports no rooms at all.
		if (PhotonNetwork.countOfRooms == 0) {			
			lobby.joinButton.interactable = false;	
		}
		yield return new WaitForSeconds(10);
		// Repeats by starting a new coroutine instead of looping.
		StartCoroutine (UpdateList ());
	}
}
