/*
 * Works as the transit scene between lobby, world and arena. The static Load records the target
 * scene and opens Loading, and because _nextScene is static, that value survives the scene load.
 * Start then joins the default lobby when the target is Lobby, and Photon callbacks move on to
 * Lobby, Game or Arena. When a random join fails inside the lobby, the class creates an open room
 * for 8 players, tagged Wd for the world or Ar for the arena.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    private bool _isControllable;
    private static LoadingScene _nextScene { get; set; }
    public GameObject notFound;
    public bool testRoom;

    void Start()
    {
        if(_nextScene == LoadingScene.Lobby)
        {
            PhotonNetwork.networkingPeer.OpJoinLobby(TypedLobby.Default);
            if (ZPlayerPrefs.GetInt("Delete", 0, true) > 0)
            {
                ZPlayerPrefs.DeleteAll();
            }
        }
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.LoadLevel("Lobby");
    }

    void OnJoinedRoom()
    {
        // Any target other than Game, Lobby included, leads to Arena.
        if (_nextScene == LoadingScene.Game)
        {
            PhotonNetwork.LoadLevel("Game");
        }
        else
        {
            PhotonNetwork.LoadLevel("Arena");
        }
    }

    public static void Load(LoadingScene nextScene)
    {
        _nextScene = nextScene;
        PhotonNetwork.LoadLevel("Loading");
    }

    void OnPhotonCreateRoomFailed()
    {
        print("chek");
    }

    public void OnExitLobby()
    {
        PhotonNetwork.LoadLevel("Lobby");
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        notFound.SetActive(true);
    }

    /// <summary>
    /// Creates a room only while in the lobby; elsewhere the failure is ignored.
    /// </summary>
    void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        if (PhotonNetwork.insideLobby)
        {
            if (_nextScene == LoadingScene.Game)
            {
                print("create world");
                RoomOptions roomOptions = new RoomOptions();
                // Listing the key for the lobby lets lobby matchmaking filter rooms on it.
                roomOptions.customRoomPropertiesForLobby = new string[] { "Wd" };
                roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Wd", 1 } };
                roomOptions.isVisible = true;
                roomOptions.maxPlayers = 8;
                // A null name lets Photon assign the room name.
                PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
            }
            else
            {
                print("create arena");
                RoomOptions roomOptions = new RoomOptions();
                roomOptions.customRoomPropertiesForLobby = new string[] { "Ar" };
                roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Ar", 2 } };
                roomOptions.isVisible = true;
                roomOptions.maxPlayers = 8;
                PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
            }
        }
    }
}
