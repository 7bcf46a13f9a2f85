/*
 * One row in the room list. Start shows the row's name and its count out of 8. A press moves the
 * object tagged "Select" onto this row, makes the row the lobby's chosen server, and enables
 * joining unless the room holds 8 players.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ServerSlot : MonoBehaviour, IPointerDownHandler {	

	public string    serverName;
	public int       playersCount;
	public Text      serverNameText;
	public Text      playersCountText;
	private Lobby    lobby;
	private GameObject select;

	// Use this for initialization
	void Start () {
		lobby = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Lobby>();		
		select = GameObject.FindGameObjectWithTag ("Select");
		serverNameText.text   = serverName;
		// serverName and playersCount must be set before Start runs, as ServerList does right
		// after creating the row.
		playersCountText.text = playersCount +" / 8";
	}

	public void OnPointerDown(PointerEventData data) {
		select.GetComponent<RectTransform> ().anchoredPosition = GetComponent<RectTransform> ().anchoredPosition;
		lobby.serverName = serverName;
		if (playersCount == 8) {			
			lobby.joinButton.interactable = false;		
		} else {		
			lobby.joinButton.interactable = true;	
		}
	}
}
