/*
 * Runs the main menu scene. It restores saved settings and the chosen character from ZPlayerPrefs,
 * checks the nickname and room-name inputs, and sends the player into Photon rooms. Start picks
 * either first-run character creation or the saved profile. While a matching entry flag is set,
 * Update enables the save or create button only for names of 1 to 10 characters. Every join or
 * create call first sets PhotonNetwork.playerName from the nickname text, then starts a scene load
 * at once without waiting for the room result.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Lobby : MonoBehaviour {
    private AudioSource audio;

    public string serverName;
    public GameObject restorePurBtn;


    public InventoryController inventory;

    public GameObject CreateCharacterField;
    public Button saveNickBtn;
    public Text changeNameText;
    public Text nickname;

    public GameObject nicknameField;
    public GameObject clearCharacterPopup;

    public GameObject manModel;
    public GameObject girlModel;
    public GameObject manButton;
    public GameObject girlButton;

    /// <summary>
    /// Set only while the first-run character creation panel is in use; Update checks it every
    /// frame to validate changeNameText.
    /// </summary>
    private bool enterName;

    public Canvas inventoryCanvas;
    public GameObject[] InventoryIcons;

    public GameObject rewardView;

    public GameObject rateView;
    public GameObject quitLayer;

    public GameObject settingsView;



    public Slider sens;
    public Slider audioS;
    public Slider videoS;
    public AudioController menuC;


    /// <summary>
    /// Set by OnOpenCreateField and cleared by OnCloseCreateField, so room-name validation runs
    /// only while the create panel is open.
    /// </summary>
    private bool enterServerName;
    public GameObject serverList;
    public Button joinButton;
    public GameObject createField;
    public Button createButton;
    public Text createRoomName;
    public Toggle createPass;
    public GameObject searchField;
    public Text serachNameText;
    private int qulityId;


    public void OnOpenServerList()
    {
        // Closing settings first saves and applies the slider values before the server list opens.
        if (settingsView.activeInHierarchy)
        {
            OnCloseSettings();
        }
        serverList.SetActive(true);
    }
    public void OnCloseServerList()
    {
        serverList.SetActive(false);
    }
    public void OnProVersionButton()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }
    public void OnVKButton()
    {
        Application.OpenURL("http://vk.example/game");
    }
    public void OnFaceBButton()
    {
        Application.OpenURL("https://facebook.example/game");
    }


    void Awake()
    {

        // Applies the stored quality level (default 2) in Awake, before Start. The slider is set
        // to match, so OnCloseSettings writes the same level back unless the player moves it.
        QualitySettings.SetQualityLevel(ZPlayerPrefs.GetInt("VideoQ", 2));
        videoS.value = ZPlayerPrefs.GetInt("VideoQ", 2);
    }
	// Use this for initialization
	void Start ()
    {
        restorePurBtn.SetActive(false);
        audio = GetComponent<AudioSource>();
        Debug.Log("connect");
        audioS.value = ZPlayerPrefs.GetFloat("Audio", 1f);
        sens.value = ZPlayerPrefs.GetFloat("Sens", 0.5f);

        // FirstRun defaults to 1, so a device with no saved key gets the character creation panel;
        // OnSaveNick writes 0 to leave this path.
        if (ZPlayerPrefs.GetInt("FirstRun", 1) > 0)
        {
            CreateCharacterField.SetActive(true);
            nicknameField.SetActive(false);
            enterName = true;
        }
        else
        {
            nicknameField.SetActive(true);
            nickname.text = ZPlayerPrefs.GetString("Nick");
            // A Girl value above 0 selects the female model and the second inventory icon; a
            // missing key reads as 0 and gives the male setup.
            if (ZPlayerPrefs.GetInt("Girl") > 0)
            {
                InventoryIcons[0].SetActive(false);
                InventoryIcons[1].SetActive(true);
                girlModel.SetActive(true);
                manModel.SetActive(false);
            }
            else
            {
                InventoryIcons[0].SetActive(true);
                InventoryIcons[1].SetActive(false);
                manModel.SetActive(true);
                girlModel.SetActive(false);
            }

            // The rate prompt appears once: on the first start that is not a creation run,
            // ShowRate becomes 1, so later starts skip it.
            if (ZPlayerPrefs.GetInt("ShowRate", 0) < 1)
            {
                rateView.SetActive(true);
                ZPlayerPrefs.SetInt("ShowRate", 1);
            }

        }

        // FiveSec is read here but never written in this class; any positive value shows an
        // interstitial through ShowSimpleAd at startup.
        if (ZPlayerPrefs.GetInt("FiveSec", 0) > 0)
        {
            ShowSimpleAd();
        }



        print(PhotonNetwork.countOfPlayers + " player online");

    }

    public void OnRateUs()
    {
        rateView.SetActive(false);
        Application.OpenURL("market://details?id=com.example.game");
    }

    public void OnCloseRateUs()
    {
        rateView.SetActive(false);
    }

    void Update()
    {
        if (enterName)
        {
            // The button is off for more than 10 characters or for none. For example, "Alex" (4)
            // enables it and an 11-character name disables it.
            if (changeNameText.text.Length > 10)
            {
                saveNickBtn.interactable = false;
            }
            else
            {
                if (changeNameText.text.Length == 0)
                {
                    saveNickBtn.interactable = false;
                }
                else saveNickBtn.interactable = true;
            }
        }

        if (enterServerName)
        {
            // Applies the same 1-to-10 character rule to the room name.
            if (createRoomName.text.Length > 10)
            {
                createButton.interactable = false;
            }
            else
            {
                if (createRoomName.text.Length == 0)
                {
                    createButton.interactable = false;
                }
                else createButton.interactable = true;
            }
        }
        
    }

    public void JoinRoom()
    {
        audio.Play();
        PhotonNetwork.playerName = nickname.text;
        PhotonNetwork.JoinRoom(serverName);
        // The scene load starts right after the join request, while the join is still pending.
        Loading.Load(LoadingScene.Game);
    }

    public void SerachRoom()
    {
        audio.Play();
        PhotonNetwork.playerName = nickname.text;
        // Joins by the exact typed name, which is also how a hidden room made by CreateRoom can be
        // reached.
        PhotonNetwork.JoinRoom(serachNameText.text);
        Loading.Load(LoadingScene.Game);
    }

    public void OnOpenSearchField()
    {
        audio.Play();
        searchField.SetActive(true);
    }
    public void OnCloseSearchField()
    {
        audio.Play();
        searchField.SetActive(false);
    }

    public void JoinOrCreateRoom()
    {
        audio.Play();
        PhotonNetwork.playerName = nickname.text;

        // Random matchmaking is filtered on "Wd" equal to 1, the property CreateRoom sets, with an
        // expected room size of 8.
        Hashtable roomProp = new Hashtable() { { "Wd", 1 } };
        byte maxRoom = 8;
        PhotonNetwork.JoinRandomRoom(roomProp, maxRoom);

        Loading.Load(LoadingScene.Game);
    }

    public void OnOpenCreateField()
    {
        audio.Play();
        enterServerName = true;
        createField.SetActive(true);
    }
    public void OnCloseCreateField()
    {
        audio.Play();
        enterServerName = false;
        createField.SetActive(false);
    }

    public void CreateRoom()
    {
        PhotonNetwork.playerName = nickname.text;
        RoomOptions roomOpt = new RoomOptions();
        // Listing "Wd" here exposes it to the lobby, which is what lets the property filter in
        // JoinOrCreateRoom match these rooms.
        roomOpt.customRoomPropertiesForLobby = new string[] { "Wd" };
        roomOpt.customRoomProperties = new Hashtable { { "Wd", 1 } };

        // With the toggle on, the room is hidden from the lobby and from random matchmaking, so
        // players can join it only by name.
        if (createPass.isOn)
        {
            roomOpt.isVisible = false;
        }
        else {
            roomOpt.isVisible = true;
        }

        byte maxPlayersInRoom = 8;
        roomOpt.maxPlayers = maxPlayersInRoom;
        PhotonNetwork.CreateRoom(createRoomName.text, roomOpt, TypedLobby.Default);
        Loading.Load(LoadingScene.Game);
    }

    public void JoinOrCreateArena()
    {
        if (settingsView.activeInHierarchy)
        {
            OnCloseSettings();
        }
        audio.Play();
        PhotonNetwork.playerName = nickname.text;

        // Arena matchmaking filters on "Ar" equal to 2 instead of "Wd", so it looks for a
        // different set of rooms, and it loads the Arena scene.
        Hashtable roomProp = new Hashtable() { { "Ar", 2 } };//custom prop
        byte maxRoom = 8;
        PhotonNetwork.JoinRandomRoom(roomProp, maxRoom);

        Loading.Load(LoadingScene.Arena);
    }

	public void OnChangeGirl ()
    {
        audio.Play();
        manModel.SetActive(false);
        girlModel.SetActive(true);

        InventoryIcons[0].SetActive(false);
        InventoryIcons[1].SetActive(true);

        // The selected button gets its active sprite and grows from 80 to 90 units, while the
        // other reverts and shrinks. The choice is stored in Girl for Start to read.
        manButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_male");
        manButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);
        girlButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_female-active");
        girlButton.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);

        ZPlayerPrefs.SetInt("Girl",1);
    }

    public void OnChangeDude()
    {
        audio.Play();
        girlModel.SetActive(false);
        manModel.SetActive(true);

        InventoryIcons[0].SetActive(true);
        InventoryIcons[1].SetActive(false);

        manButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_male_active");
        manButton.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
        girlButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_female");
        girlButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);

        ZPlayerPrefs.SetInt("Girl",0);
    }

    public void OnSaveNick()
    {
        audio.Play();
        // Opening settings here also starts the audio controller's update through OnOpenSettings.
        OnOpenSettings();
        nickname.text = changeNameText.text;
        ZPlayerPrefs.SetString("Nick",changeNameText.text);
        enterName = false;

        CreateCharacterField.SetActive(false);
        nicknameField.SetActive(true);

        // Writing 0 ends first-run mode, so the next Start shows the saved nickname and model.
        ZPlayerPrefs.SetInt("FirstRun",0);
        
    }

    public void OnClearCharacter ()
    {
        audio.Play();
        clearCharacterPopup.SetActive(true);
    }
    public void CancelClearCharacter()
    {
        audio.Play();
        clearCharacterPopup.SetActive(false);
    }
    public void ClearCharacter()
    {
        audio.Play();
        // Only sets the Delete flag and reloads the Lobby scene; this class does not clear any
        // values itself.
        ZPlayerPrefs.SetInt("Delete",1);
        Loading.Load(LoadingScene.Lobby);
    }

    public void OnQuitButton()
    {
        // Shows an interstitial (only for non-paid users, via ShowSimpleAd) before the quit
        // confirmation.
        ShowSimpleAd();
        quitLayer.SetActive(true);
    }

    public void OnCancelQuit()
    {
        quitLayer.SetActive(false);
    }
    public void OnEnterQuit()
    {
        Application.Quit();
    }

    public void OnOpenSettings() {
        settingsView.SetActive(true);
        menuC.StartUpdateAudio();

    }

    public void OnCloseSettings() {
        // Slider values are persisted and applied only here. The quality slider is cast to int, so
        // a value of 2 selects quality level 2. Clearing menuC.change pairs with StartUpdateAudio
        // in OnOpenSettings.
        ZPlayerPrefs.SetInt("VideoQ",(int)videoS.value);
        ZPlayerPrefs.SetFloat("Sens",sens.value);
        ZPlayerPrefs.SetFloat("Audio",audioS.value);
        QualitySettings.SetQualityLevel((int)videoS.value);
        menuC.change = false;
        settingsView.SetActive(false);
    }

    public void OnOpenInventory()
    {
        audio.Play();
        inventoryCanvas.enabled = true;
    }

    public void OnCloseInventory()
    {
        audio.Play();
        inventoryCanvas.enabled = false;
    }

    public void OnOpenRewardView()
    {
        rewardView.SetActive(true);
    }

    public void OnCloseRewarView()
    {
        rewardView.SetActive(false);
    }

    public void ShowSimpleAd()
    {
        // Does nothing for paid users or when the "video" placement is not ready.
        if (!inventory.paidVersion && Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
            }
    }

    public void ShowAd()
    {
        // Has no paid-version check; if the placement is not ready, no ad shows and no reward is
        // given.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void OnEndRewarded()
    {
        // Grants 5 each of items 1, 2 and 3. The refresh after each AddItem reads idSlotUpdate as
        // it stands after that call, so each AddItem must be followed by its own refresh.
        inventory.AddItem(1,5);
        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();

        inventory.AddItem(2, 5);
        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();

        inventory.AddItem(3, 5);
        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();

        rewardView.SetActive(false);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view grants the reward, the same items as OnEndRewarded; a skipped
            // or failed view only logs.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                 inventory.AddItem(1,5);
                 inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();

                 inventory.AddItem(2, 5);
                 inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();

                 inventory.AddItem(3, 5);
                 inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();

                 rewardView.SetActive(false);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
        
    }

    
    


}
