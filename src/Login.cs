/*
 * Connects to Photon at startup. When the master server answers, it loads the Lobby scene, or, if
 * the Arena flag is set, joins a random arena room directly. A failed connection shows failMenu.
 */
using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Login : MonoBehaviour
{
    public const string version = "7";
    public GameObject failMenu;

    void Start ()
    {
        // Kept off so OnConnectedToMaster decides whether to join the lobby.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.ConnectUsingSettings(version);
    }

    void OnConnectedToMaster()
    {
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
        ZPlayerPrefs.useSecure = false;
        if (ZPlayerPrefs.GetInt("Arena",0) < 1)
        {
            Loading.Load(LoadingScene.Lobby);
        }
        else
        {
            // The flag is cleared before joining, so the arena shortcut applies to a single
            // launch.
            ZPlayerPrefs.SetInt("Arena",0);
            PhotonNetwork.networkingPeer.OpJoinLobby(TypedLobby.Default);
        }
    }

    void OnJoinedLobby()
    {
        print("join arena");
        PhotonNetwork.playerName = ZPlayerPrefs.GetString("Nick");
        // Uses the same "Ar" equal to 2 filter and room size of 8 as Lobby.JoinOrCreateArena.
        Hashtable roomProp = new Hashtable() { { "Ar", 2 } };
        byte maxRoom = 8;
        PhotonNetwork.JoinRandomRoom(roomProp, maxRoom);
        print(maxRoom);
        Loading.Load(LoadingScene.Arena);
    }

    public void QuitApp(){
        Application.Quit();
    }


    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.LogError(cause);
        failMenu.SetActive(true);
    }
}
