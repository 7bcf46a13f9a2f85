/*
 * Manages the game scene's player-facing state. Start spawns the local player over the network
 * when in a room, or as a local copy otherwise, and swaps the icons when the stored Girl flag is
 * set. Other scripts call its public methods to fill the hp and food bars, toggle the loot,
 * campfire and boat prompts, show kill text and respawn a dead player after three seconds. The
 * player field must be set through MyPlayerSearch before OnBoatPlayer or OnLootButton is used.
 * Leaving the room ends in OnLeftRoom, which loads Login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game : Photon.MonoBehaviour
{
    public Text[] playersNames;
    public Text[] playersStat;
    private bool _isLeaving = false;
    public Transform[] spawnPoint;
    public List<PhotonView> playerList = new List<PhotonView>(); 
    public Image hpBar;
    public Image foodBar;
    public GameObject tothemainMenu;
    public InventoryController inventory;
    private NetworkPlayer player;
    public GameObject lootButton;
    public GameObject crosshair;
    public GameObject comeCampfire;
    public GameObject[] icons;
    public GameObject boatButton;
    public Text killText;
    public Transform[] playerPoints;
    public Transform[] boatPoints;
    public Text roomName;
    public GameObject levaeScreen;

    public void BoatAndPlayerRe(Transform player, Transform boat, int level)
    {
        // level indexes both arrays, so it must be below the length of each.
        player.position = playerPoints[level].position;
        boat.position = boatPoints[level].position;
    }

    public void LoadLevel2(Transform player)
    {
        // Moves the player to the second point only in the Game scene.
        if (Application.loadedLevelName == "Game")
        {
            player.position = playerPoints[1].position;
        }
    }

    void Start()
    {
        
       
        SpawnPlayer();
        // Shows icons 1 and 3 in place of 0 and 2.
        if (ZPlayerPrefs.GetInt("Girl") > 0)
        {
            icons[1].SetActive(true);
            icons[0].SetActive(false);
            icons[3].SetActive(true);
            icons[2].SetActive(false);
        }
    }

    public void Respawn(GameObject go)
    {
        StartCoroutine(Resoawner(go));
    }

    public void OnKillText(string nickName)
    {
        killText.enabled = true;
        killText.text = "You have been killed by " + nickName;
    }

    public void OffKilText()
    {
        killText.enabled = false;
        killText.text = "You have been killed by ";
    }

    IEnumerator Resoawner(GameObject go)
    {
        yield return new WaitForSeconds(3);
        // Random.Range with int bounds excludes the upper bound, so only spawnPoint 0 and 1 are
        // ever chosen.
        go.transform.position = spawnPoint[Random.Range(0, 2)].position;
        // AllBuffered keeps the call in the room buffer, so players who join later also run
        // OnShowBody for this player.
        go.GetComponent<PhotonView>().RPC("OnShowBody", PhotonTargets.AllBuffered);
        go.GetComponent<NetworkPlayer>().StarterHungry();
        go.GetComponent<PlayerMoveController>().enabled = true;
       
    }

    public void AddPNList(PhotonView pn)
    {
        playerList.Add(pn);
    }

    public void UpdateHpText(float hp)
    {
        // Expects hp on a 0 to 100 scale; for example, 45 fills the bar to 0.45, and fillAmount
        // clamps anything outside 0 to 1.
        hpBar.fillAmount = hp / 100;
    }

    public void UpdateFoodText(float food)
    {
        foodBar.fillAmount = food / 100;
    }

    void Update()
    {
        if (_isLeaving)
        {
            PhotonNetwork.LeaveRoom();
        }
    }

    public void GoCampfire(bool isCamp)
    {
        // The prompt is hidden while at the campfire and shown otherwise.
        if (isCamp == true)
        {
            comeCampfire.SetActive(false);
        }
        else
        {
            comeCampfire.SetActive(true);
        }
    }

    public void ComeBoat(bool isBoat)
    {
        if(isBoat == true)
        {
            boatButton.SetActive(true);
        }
        else
        {
            boatButton.SetActive(false);
        }
    }

    public void OnBoatPlayer()
    {
        player.Boat();
    }

    public void MyPlayerSearch(NetworkPlayer pl)
    {
        player = pl;
    }

    public void OnLootButton()
    {
        player.Loot();
    }

    void OnLeftRoom()
    {
        Application.LoadLevel("Login");
    }

    public void OnArenaButton()
    {
        levaeScreen.SetActive(true);
        ZPlayerPrefs.SetInt("Arena", 1);
        PhotonNetwork.LeaveRoom();
    }

    void OnConnectedToMaster()
    {
        // Called when the client reaches the master server, including after a room is left, and it
        // routes to the lobby through the Loading scene.
        Loading.Load(LoadingScene.Lobby);
    }

    void SpawnPlayer()
    {
        // One spawn point gives both position and rotation.
        Transform point = spawnPoint[Random.Range(0, 2)];
        // A networked spawn needs a joined room and online mode; otherwise a local copy from
        // Resources is spawned that other clients do not see.
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
        {
            PhotonNetwork.Instantiate("Player", point.position, point.rotation, 0);
        }
        else
        {
            Instantiate(Resources.Load<GameObject>("Player"), point.position, point.rotation);
           
        }
    }

    public void OnOpenToTheMainMenu()
    {
        tothemainMenu.SetActive(true);
    }

    public void OnCloseToTheMainMenu()
    {
        tothemainMenu.SetActive(false);
    }

    public void OnMainMenu()
    {
        ZPlayerPrefs.SetInt("FiveSec", 1);
        levaeScreen.SetActive(true);
        // Resets the Photon score before leaving.
        PhotonNetwork.player.SetScore(0);
        PhotonNetwork.LeaveRoom();
    }
}
