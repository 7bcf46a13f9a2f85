/*
 * Runs one player in a Photon multiplayer survival game: every client holds a copy of each player.
 * Awake splits the owner's copy, which enables input, cameras, hunger and HUD hooks on the Game
 * manager, from remote copies, which show a nameplate and freeze their rigidbody. State that every
 * client must agree on, such as gender model, equipped gear, rank, damage and respawn, travels by
 * RPC. Animator flags, hp, level, death and arena score stream each tick through
 * OnPhotonSerializeView. Melee, arrows, gathering, looting, boat rides and placement coroutines
 * read the equipped items in PlayerAmoSlot and write to the shared inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Cameras;

public class NetworkPlayer : Photon.MonoBehaviour
{
    private Rigidbody rb;
    private PlayerMoveController moveTroller;
    private PlayerAmoSlot playerAmoSlot;
    private InventoryController inventory;
    private AudioSource audio;
    public AudioClip[] clips;

    public CameraLookRotation cameraLook;

    private LocalInArenaTimer timer;

    public Camera[] myCamera;
    public Animator ManAnimator;
    public Animator GirlAnimator;

    public Animator anim;

    public GameObject dieClouds;

    /// <summary>
    /// Rank the owner reads from preferences and streams to other copies; RayAttack divides a
    /// target's level by this one to scale arena rewards.
    /// </summary>
    public float level;

    public Canvas playerCan;
    public Text playerNick, playerRankText;

    public GameObject ManModel;
    public GameObject GirlModel;
    /// <summary>
    /// Parallel to playerAmo and playerGirlAmo: entry i is the item id whose model sits at index i,
    /// so DropAmo and UpdateAmo turn an item id into a model index by searching this array.
    /// </summary>
    public int[] playerAmoId;
    public GameObject[] playerGirlAmo;
    public GameObject[] playerAmo;
    public GameObject[] GirlBody;
    public GameObject[] ManBody;

    public GameObject spawner;
    public SpawnController spawnTroller;
    public float Damage, Armor;
    public float currHp, currAmo, currFood;
    /// <summary>
    /// Item id of the gear being replaced when UpdateAmo runs; any value of 99 or more, such as the
    /// default 100, means nothing is replaced and only the new piece is shown.
    /// </summary>
    public int setCurrAmo = 100;
    public int score;
    public int playerId;

    public Transform bowCrosshair;
    /// <summary>
    /// Arena points this player has earned, raised in RayAttack and streamed to the other copies.
    /// </summary>
    public float ArenaScore;

    public Game Manager;
    /// <summary>
    /// Set on death and by the streamed state; while true, OnDmgReceived ignores hits and the
    /// Hungry loop stops.
    /// </summary>
    public bool isDie;

    private bool isGirl;

    private CapsuleCollider llider;

    public Transform castObject;

    public GameObject buildStoper;
    /// <summary>
    /// building keeps a placement coroutine looping until other code clears it; canBuild mirrors
    /// whether the preview currently sits on a valid target.
    /// </summary>
    public bool building, canBuild;
    /// <summary>
    /// Preview object of the running placement coroutine; if it is null when the loop ends, the
    /// placement is not finalized.
    /// </summary>
    public GameObject build;

    /// <summary>
    /// Index into Bodys of the visible model: 0 unless ImGirlReceived sets it to 1.
    /// </summary>
    private int bodyId;
    public GameObject[] Bodys;

    public bool isHungry;

    /// <summary>
    /// Set when entering a beast trigger; it stays null for beasts that carry NewBeastController,
    /// and bear holds those instead.
    /// </summary>
    private BeastController onBeast;
    private bool ontheBeast;
    public bool ontheBoat;
    /// <summary>
    /// Trigger transform of the last boat entered; Boat and DropBoat need it set first.
    /// </summary>
    private Transform boat;
    private GameObject bear;

    void Awake()
    {
        playerId = photonView.ownerId;
        rb = GetComponent<Rigidbody>();
        llider = GetComponent<CapsuleCollider>();

        // Scene objects are found by tag, so each tagged object must exist before any player
        // spawns.
        Manager = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<Game>();

        playerAmoSlot = GameObject.FindGameObjectWithTag("PlayerAmo").GetComponent<PlayerAmoSlot>();
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
        audio = GetComponent<AudioSource>();
        moveTroller = GetComponent<PlayerMoveController>();
        // Man animator by default; ImGirlReceived swaps it, so code that drives the animator reads
        // this field each time.
        anim = ManAnimator;

        // Only the owner's copy enables input, the audio listener, cameras and HUD updates, so
        // each client runs these for exactly one player.
        if (photonView.isMine)
        {
            currHp = 100;
            currFood = 100;
            StartCoroutine(Hungry());
            // The name "me" is how RayAttack tells the local player apart from others in its
            // overlap results.
            gameObject.name = "me";
            GetComponent<AudioListener>().enabled = true;
            GetComponentInChildren<ProtectCameraFromWallClip>().enabled = true;
            moveTroller.enabled = true;
            GetComponentInChildren<SpawnController>().enabled = true;
            Manager.UpdateHpText(currHp);
            Manager.MyPlayerSearch(this);
            spawner.SetActive(true);
            // Rank defaults to 1 when nothing is saved.
            level = ZPlayerPrefs.GetFloat("Rank", 1, true);
            // In the arena the timer gets this player, which gives RayAttack's timer.UpdateScore
            // call a target; elsewhere timer stays null.
            if (Application.loadedLevelName == "Arena")
            {
                timer = Manager.gameObject.GetComponent<LocalInArenaTimer>();
                Manager.GetComponent<LocalInArenaTimer>().myPlayer = this;
            }
            if (ZPlayerPrefs.GetInt("Girl") > 0)
            {
                // AllBuffered makes Photon replay the call for players who join later, so they see
                // the girl model too; the same holds for the rank below.
                photonView.RPC("ImGirlReceived", PhotonTargets.AllBuffered);
            }
            // A saved Level above 0, written by SavePosition when a boat reaches Level2, makes the
            // manager move this player there on spawn.
            if (ZPlayerPrefs.GetInt("Level", 0, true) > 0)
            {
                Manager.LoadLevel2(transform);
            }
            for (int i = 0; i < myCamera.Length; i++)
            {
                myCamera[i].enabled = true;
                myCamera[i].GetComponentInParent<CameraCulling>().enabled = true;
            }
            photonView.RPC("ShowLevel", PhotonTargets.AllBuffered, level);
        }
        else
        {
            playerCan.enabled = true;
            playerNick.text = PhotonPlayer.Find(photonView.ownerId).name;
            // Remote copies are frozen so local physics does not move them; their animator and
            // stats arrive through OnPhotonSerializeView.
            rb.constraints = RigidbodyConstraints.FreezeAll;
            // OnPhotonPlayerDisconnected looks for exactly this name when the owner leaves.
            gameObject.name = "Network Player " + photonView.ownerId;
        }
        // Every copy, owner or remote, is registered with the manager.
        Manager.AddPNList(photonView);
    }
    [PunRPC]
    public void ShowLevel(float lvl)
    {
        playerRankText.text = lvl.ToString();
    }
    [PunRPC]
    public void ImGirlReceived()
    {
        anim = GirlAnimator;
        bodyId = 1;
        ManModel.SetActive(false);

        GirlModel.SetActive(true);
        isGirl = true;
    }           //define player Girl
    /// <summary>
    /// Runs on every client: hides the model at offGo, then shows the one at goOn; 100 or an
    /// out-of-range index skips that half. Model pairs (4,9), (8,3), (6,11) and (2,7) map to body
    /// parts 0, 1, 2 and 4. Showing gear hides that part and removing it restores it, while 10 and
    /// 5 touch no body part. Because removal runs first, swapping 9 for 4 ends with part 0 hidden.
    /// The girl branch does the same on her arrays.
    /// </summary>
    [PunRPC]
    public void AmoReceived(int goOn, int offGo)
    {
        if (!isGirl)
        {
            if (offGo != 100 && offGo >= 0 && offGo < playerAmo.Length)
            {
                playerAmo[offGo].SetActive(false);
                if (offGo == 4 || offGo == 9)
                {
                    ManBody[0].SetActive(true);
                }
                else if (offGo == 6 || offGo == 11)
                {
                    ManBody[2].SetActive(true);
                }
                else if (offGo == 8 || offGo == 3)
                {
                    ManBody[1].SetActive(true);
                }
                else if (offGo == 10 || offGo == 5)
                {
                }
                else if (offGo == 2 || offGo == 7)
                {
                    ManBody[4].SetActive(true);
                }
            }
            if (goOn != 100 && goOn >= 0 && goOn < playerAmo.Length)
            {
                playerAmo[goOn].SetActive(true);
                if (goOn == 4 || goOn == 9)
                {
                    ManBody[0].SetActive(false);
                }
                else if (goOn == 6 || goOn == 11)
                {
                    ManBody[2].SetActive(false);
                }
                else if (goOn == 8 || goOn == 3)
                {
                    ManBody[1].SetActive(false);
                }
                else if (goOn == 10 || goOn == 5)
                {
                }
                else if (goOn == 2 || goOn == 7)
                {
                    ManBody[4].SetActive(false);
                }
            }
        }
        else
        {
            if (offGo != 100 && offGo >= 0 && offGo < playerGirlAmo.Length)
            {
                playerGirlAmo[offGo].SetActive(false);
                if (offGo == 4 || offGo == 9)
                {
                    GirlBody[0].SetActive(true);
                }
                else if (offGo == 6 || offGo == 11)
                {
                    GirlBody[2].SetActive(true);
                }
                else if (offGo == 8 || offGo == 3)
                {
                    GirlBody[1].SetActive(true);
                }
                else if (offGo == 10 || offGo == 5)
                {
                }
                else if (offGo == 2 || offGo == 7)
                {
                    GirlBody[4].SetActive(true);
                }
            }
            if (goOn != 100 && goOn >= 0 && goOn < playerGirlAmo.Length)
            {
                playerGirlAmo[goOn].SetActive(true);
                if (goOn == 4 || goOn == 9)
                {
                    GirlBody[0].SetActive(false);
                }
                else if (goOn == 6 || goOn == 11)
                {
                    GirlBody[2].SetActive(false);
                }
                else if (goOn == 8 || goOn == 3)
                {
                    GirlBody[1].SetActive(false);
                }
                else if (goOn == 10 || goOn == 5)
                {
                }
                else if (goOn == 2 || goOn == 7)
                {
                    GirlBody[4].SetActive(false);
                }
            }
        }
    }            //define player amo on all clients
    /// <summary>
    /// Broadcasts (100, i) for every model index whose id matches, so all copies, including later
    /// joiners through the buffer, hide the gear and restore its body part.
    /// </summary>
    public void DropAmo(int id)
    {
        for (int i = 0; i < playerAmo.Length; i++)
        {
            if (id == playerAmoId[i])
            {
                photonView.RPC("AmoReceived", PhotonTargets.AllBuffered, 100, i);
            }
        }
    }              //player drop amo 
    /// <summary>
    /// Example: equipping the id at index 2 while setCurrAmo holds the id at index 7 sends
    /// AmoReceived(2, 7), which hides the old piece and shows the new one. With setCurrAmo at 100
    /// it sends (2, 100) and only shows. If setCurrAmo matches no id, nothing is sent.
    /// </summary>
    public void UpdateAmo(int id)
    {
        for (int i = 0; i < playerAmo.Length; i++)
        {
            if (id == playerAmoId[i])
            {
                if (setCurrAmo < 99)
                {
                    for (int j = 0; j < playerAmoId.Length; j++)
                    {
                        if (setCurrAmo == playerAmoId[j])
                        {
                            photonView.RPC("AmoReceived", PhotonTargets.AllBuffered, i, j);
                        }
                    }
                }
                else
                {
                    photonView.RPC("AmoReceived", PhotonTargets.AllBuffered, i, 100);
                }
            }
        }
    }         //update player amo
    /// <summary>
    /// Weapon replaces Damage, and item ids 6 or 9 set the animator's WeaponId to 1 and show the
    /// manager's crosshair. Amo sets the arrow count, and off-hand, food and craft change nothing.
    /// Every other type adds its value to Armor, or subtracts it when id is 100, so equip and
    /// unequip calls must pass the same value to keep Armor balanced.
    /// </summary>
    public void UpdateStats(float value, Item.ItemType type, int id)
    {
        if (type == Item.ItemType.Weapon)
        {
            Damage = value;
            if (id == 6 || id == 9)
            {
                anim.SetInteger("WeaponId", 1);
                Manager.crosshair.SetActive(true);
            }
            else
            {
                anim.SetInteger("WeaponId", 0);
                Manager.crosshair.SetActive(false);
            }
        }
        else if (type == Item.ItemType.Amo)
        {
            currAmo = value;
        }
        else if (type == Item.ItemType.OffHand || type == Item.ItemType.Food || type == Item.ItemType.Craft)
        { }
        else
        {
            if (id != 100)
            {
                print(type);
                Armor += value;
            }
            else
            {
                Armor -= value;
            }
        }
    }        //update player dmg/armor/hp...
    /// <summary>
    /// Runs on every copy through PhotonTargets.All, so each client lowers its own view of hp; only
    /// the owner updates the HUD and respawns. Armor cuts damage by 0.04A/(1+0.04A): with Armor 25
    /// that is 0.5, so a hit of 20 removes 10 hp. who is the attacker's Photon player ID, and 100
    /// stands for a beast.
    /// </summary>
    [PunRPC]
    public void OnDmgReceived(float dmg, int who)
    {
        if (isDie)
        {
            return;
        }
        audio.PlayOneShot(clips[3]);
        if (Armor > 0)
        {
            float decreaseDmg = 0.04f * Armor / (1 + 0.04f * Armor);
            currHp -= dmg - decreaseDmg * dmg;
        }
        else
        {
            currHp -= dmg;
        }
        if (photonView.isMine)
        {
            Manager.UpdateHpText(currHp);
        }
        cameraLook.UpdateHpBar(currHp);
        if (currHp <= 0)
        {
            isDie = true;
            Instantiate(dieClouds, transform.position + Vector3.up, transform.rotation);
            // Hides the active model; OnShowBody shows it again after respawn.
            Bodys[bodyId].SetActive(false);
            if (photonView.isMine)
            {
                moveTroller.enabled = false;
                if (who == 100)
                {
                    Manager.OnKillText("Beast");
                }
                else
                {
                    // A killer who has left the room is no longer found.
                    PhotonPlayer killer = PhotonPlayer.Find(who);
                    Manager.OnKillText(killer != null ? killer.name : string.Empty);
                }
                Manager.Respawn(gameObject);
                // Clearing the saved Level keeps Awake from moving the next spawn to Level2.
                ZPlayerPrefs.SetInt("Level", 0);
            }
        }
    }     //when player taked damage
    /// <summary>
    /// Reverses death on every copy; only the owner resets hp to 100 and food to 50 and clears
    /// hunger, and other copies get hp through the stream.
    /// </summary>
    [PunRPC]
    public void OnShowBody()
    {
        if (photonView.isMine)
        {
            currHp = 100;
            currFood = 50;
            Manager.OffKilText();
            Manager.UpdateHpText(currHp);
            Manager.UpdateFoodText(currFood);
            isHungry = false;
        }
        isDie = false;
        cameraLook.UpdateHpBar(100);
        Bodys[bodyId].SetActive(true);
    }    //when player again
    public void OnGetPvPBonus(int id)
    {

    }
    /// <summary>
    /// isDie is cleared first because Hungry's loop exits at once while it is true.
    /// </summary>
    public void StarterHungry()
    {
        isDie = false;
        StartCoroutine(Hungry());
    }  //player hungry
    /// <summary>
    /// Owner loop: food falls by 1 every 3 seconds, so a full 100 lasts 300 seconds; once it is
    /// empty, hp falls by 1 each second. At 0 hp it sends OnDmgReceived with 1 damage and its own
    /// ID, which runs the death path on every client, and the loop ends.
    /// </summary>
    IEnumerator Hungry()
    {
        while (!isDie)
        {
            if (photonView.isMine)
            {
                if (!isHungry)
                {
                    currFood--;
                    Manager.UpdateFoodText(currFood);
                    if (currFood <= 0)
                    {
                        isHungry = true;
                    }
                    yield return new WaitForSeconds(3);
                }
                else
                {
                    currHp--;
                    Manager.UpdateHpText(currHp);
                    if (currHp <= 0)
                    {
                        if (photonView.isMine)
                        {
                            photonView.RPC("OnDmgReceived", PhotonTargets.All, 1f, PhotonNetwork.player.ID);
                        }
                        isDie = true;
                    }
                    yield return new WaitForSeconds(1);
                }
            }
        }
    }
    /// <summary>
    /// Checks everything in a sphere of radius 1 centred one unit ahead of the player and 0.2 up.
    /// Other players take Damage through OnDmgReceived on all clients. Wood, stone and ore lose one
    /// resCount when slot 3 holds a matching tool, and the owner gains the item. Beasts get an
    /// OnDamageReceived broadcast.
    /// </summary>
    public void RayAttack()
    {
        Collider[] hitTarget = Physics.OverlapSphere(transform.position + transform.forward + Vector3.up / 5, 1f);
        for (int i = 0; i < hitTarget.Length; i++)
        {
            if (hitTarget[i].CompareTag("Player"))
            {
                if (hitTarget[i].gameObject.name != "me" && photonView.isMine)
                {
                    // Compares the target's current hp with Damage before the damage RPC is sent,
                    // so the target's isDie is still false for a killing blow; armor on the
                    // target's side is not part of this check.
                    if (hitTarget[i].GetComponent<NetworkPlayer>().currHp <= Damage)
                    {
                        print("add");
                        if (!hitTarget[i].GetComponent<NetworkPlayer>().isDie && Application.loadedLevelName == "Arena")
                        {
                            float points = ZPlayerPrefs.GetFloat("Points");
                            Debug.LogError(points);
                            Debug.LogError(hitTarget[i].GetComponent<NetworkPlayer>().level / level);
                            // Reward scales with the level ratio: a level 4 target hit by a level
                            // 2 player gives 5 × 2 = 10 points and 500 × 2 = 1000 exp.
                            ZPlayerPrefs.SetFloat("Points", points + 5 * (hitTarget[i].GetComponent<NetworkPlayer>().level / level));
                            ZPlayerPrefs.SetFloat("Exp", ZPlayerPrefs.GetFloat("Exp") + 500 * (hitTarget[i].GetComponent<NetworkPlayer>().level / level));
                            Debug.LogError(ZPlayerPrefs.GetFloat("Exp"));
                            ArenaScore += 5 * (hitTarget[i].GetComponent<NetworkPlayer>().level / level);
                            timer.UpdateScore();
                            PhotonNetwork.player.AddScore(1);
                        }
                    }
                    // Sent with this player's Photon ID, so the victim's owner can show the
                    // killer's name.
                    hitTarget[i].GetComponent<PhotonView>().RPC("OnDmgReceived", PhotonTargets.All, Damage, PhotonNetwork.player.ID);
                }
            }
            else if (hitTarget[i].CompareTag("Wood"))
            {
                // Wood needs an item named "axe" or item 55 in slot 3 and yields item 1.
                if (playerAmoSlot.amoSlots[3].item.itemName == "axe" || playerAmoSlot.amoSlots[3].item.itemId == 55)
                {
                    audio.PlayOneShot(clips[0]);
                    // resCount is lowered on whichever client runs this, while the item is added
                    // only for the owner.
                    hitTarget[i].GetComponent<ResourceController>().resCount -= 1;
                    if (photonView.isMine)
                    {
                        inventory.AddItem(1, 1);
                        // SlotUpdate refreshes the slot the inventory last wrote to, idSlotUpdate.
                        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                    }
                    if (hitTarget[i].GetComponent<ResourceController>().resCount <= 0)
                    {
                        Destroy(hitTarget[i].gameObject);
                    }
                }
            }
            else if (hitTarget[i].CompareTag("Stone"))
            {
                // Stone accepts item 4 or 10 in slot 3 and yields item 3; ore below accepts only
                // item 4 and yields item 2.
                if (playerAmoSlot.amoSlots[3].item.itemId == 4 || playerAmoSlot.amoSlots[3].item.itemId == 10)
                {
                    audio.PlayOneShot(clips[1]);
                    hitTarget[i].GetComponent<ResourceController>().resCount -= 1;

                    if (photonView.isMine)
                    {
                        inventory.AddItem(3, 1);
                        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                    }
                    if (hitTarget[i].GetComponent<ResourceController>().resCount <= 0)
                    {
                        Destroy(hitTarget[i].gameObject);
                    }
                }
            }
            else if (hitTarget[i].CompareTag("Ore"))
            {
                if (playerAmoSlot.amoSlots[3].item.itemId == 4)
                {
                    audio.PlayOneShot(clips[1]);
                    hitTarget[i].GetComponent<ResourceController>().resCount -= 1;

                    if (photonView.isMine)
                    {
                        inventory.AddItem(2, 1);
                        inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                    }
                    if (hitTarget[i].GetComponent<ResourceController>().resCount <= 0)
                    {
                        Destroy(hitTarget[i].gameObject);
                    }
                }
            }
            else if (hitTarget[i].CompareTag("Beast") && photonView.isMine)
            {
                hitTarget[i].GetComponent<PhotonView>().RPC("OnDamageReceived", PhotonTargets.All, Damage, PhotonNetwork.player.ID);
            }
        }
    }
    /// <summary>
    /// Clears the Attack flag, which is streamed to other copies, then applies the melee hit.
    /// </summary>
    public void Attack()
    {
        anim.SetBool("Attack", false);
        RayAttack();
    }
    public void Shoting()
    {
        anim.SetBool("Attack", false);
        ArrowShot();
    }
    /// <summary>
    /// Aims through the screen centre: bowCrosshair turns along the camera ray, and the arrow
    /// spawns on all clients through PhotonNetwork.Instantiate. An impulse of (direction + up/11) ×
    /// 100 adds a slight upward lift. The arrow carries Damage and the shooter's ID, and one arrow
    /// is taken from both currAmo and the slot.
    /// </summary>
    private void ArrowShot()
    {
        if (currAmo > 0 && photonView.isMine)
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0));
            bowCrosshair.rotation = Quaternion.LookRotation(ray.direction);
            audio.PlayOneShot(clips[2]);
            GameObject arrowInst = PhotonNetwork.Instantiate("arrowInst", bowCrosshair.position, bowCrosshair.rotation, 0);
            arrowInst.GetComponent<Rigidbody>().AddForce((ray.direction + Vector3.up / 11) * 100, ForceMode.Impulse);
            arrowInst.GetComponent<ArrowController>().damage = Damage;
            arrowInst.GetComponent<ArrowController>().formId = PhotonNetwork.player.ID;
            currAmo -= 1;
            playerAmoSlot.ArrowDecrement();
        }
    }
    /// <summary>
    /// Beasts carry either BeastController or NewBeastController; both paths show the loot button
    /// only if the beast is dead and this player's ID is in its asists list.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Beast") && photonView.isMine)
        {
            onBeast = other.gameObject.GetComponent<BeastController>();
            if (onBeast == null)
            {
                if (other.gameObject.GetComponent<NewBeastController>().isDie)
                {
                    bear = other.gameObject;
                    for (int i = 0; i < other.gameObject.GetComponent<NewBeastController>().asists.Count; i++)
                    {
                        if (PhotonNetwork.player.ID == other.gameObject.GetComponent<NewBeastController>().asists[i])
                        {
                            ontheBeast = true;
                            Manager.lootButton.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                if (onBeast.isDie)
                {
                    for (int i = 0; i < onBeast.asists.Count; i++)
                    {
                        if (PhotonNetwork.player.ID == onBeast.asists[i])
                        {
                            ontheBeast = true;
                            Manager.lootButton.SetActive(true);
                        }
                    }
                }
            }
        }
        if (other.gameObject.CompareTag("Fire") && photonView.isMine)
        {
            Manager.GoCampfire(true);
        }
        // Entering a boat shows the boat prompt and remembers its transform for Boat().
        if (other.gameObject.CompareTag("Boat") && photonView.isMine && !ontheBoat)
        {
            Manager.ComeBoat(true);
            boat = other.transform;
        }
        // While riding, reaching Level1 clears the saved Level and reaching Level2 sets it to 1;
        // Awake reads this on the next spawn.
        if (ontheBoat)
        {
            if (other.gameObject.CompareTag("Level1"))
            {
                DropBoat();
                ZPlayerPrefs.SetInt("Level", 0);
            }
            if (other.gameObject.CompareTag("Level2"))
            {
                DropBoat();
                SavePosition();
            }
        }
    }
    void SavePosition()
    {
        ZPlayerPrefs.SetInt("Level", 1);
    }
    void OnTriggerExit(Collider other)
    {
        // Leaving a beast hides the loot button only when it is showing, and also clears
        // ontheBeast so Loot does nothing afterwards.
        if (other.gameObject.CompareTag("Beast") && Manager.lootButton.activeInHierarchy && photonView.isMine)
        {
            ontheBeast = false;
            Manager.lootButton.SetActive(false);
        }
        if (other.gameObject.CompareTag("Fire") && photonView.isMine)
        {
            Manager.GoCampfire(false);
        }
        if (other.gameObject.CompareTag("Boat") && photonView.isMine)
        {
            Manager.ComeBoat(false);
        }
    }
    /// <summary>
    /// Destroys whichever beast object OnTriggerEnter stored and adds item 5. Random.Range with int
    /// bounds excludes the upper bound, so the count is 1 to 3.
    /// </summary>
    public void Loot()
    {
        if (ontheBeast)
        {
            if (onBeast != null)
            {
                Destroy(onBeast.gameObject);
            }
            else
            {
                Destroy(bear);
            }
            Manager.lootButton.SetActive(false);
            inventory.AddItem(5, Random.Range(1, 4));
            inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
            ontheBeast = false;
        }
    }   //get reward from beast
    /// <summary>
    /// Undoes Boat(): unparents the player, restores the solid collider and physics, stops the
    /// boat, and has the manager place player and boat using the boat's targetLevel.
    /// </summary>
    private void DropBoat()
    {
        transform.SetParent(null);
        anim.SetBool("Boat", false);
        llider.isTrigger = false;
        rb.isKinematic = false;
        ontheBoat = false;
        boat.gameObject.GetComponentInParent<BoatController>().move = false;
        Manager.BoatAndPlayerRe(transform, boat.parent.transform, boat.gameObject.GetComponentInParent<BoatController>().targetLevel);
    }
    /// <summary>
    /// Requires boat from OnTriggerEnter. A trigger collider and kinematic body let the player ride
    /// as a child of the boat without colliding with it or falling.
    /// </summary>
    public void Boat()
    {
        boat.gameObject.GetComponentInParent<BoatController>().StartMove();
        Manager.ComeBoat(false);
        llider.isTrigger = true;
        rb.isKinematic = true;
        transform.SetParent(boat);
        transform.position = boat.position;
        transform.rotation = boat.rotation;
        anim.SetBool("Boat", true);
        ontheBoat = true;
    }
    /// <summary>
    /// Picks the placement mode from the item id in slot 2 and sets building, which keeps the
    /// chosen coroutine looping; other ids start nothing but still leave building set.
    /// </summary>
    public void Building(GameObject buildPrefab)
    {
        building = true;
        if (playerAmoSlot.amoSlots[2].item.itemId == 17)
        {
            StartCoroutine(BuildCast(buildPrefab));
        }
        else if (playerAmoSlot.amoSlots[2].item.itemId == 12)
        {
            StartCoroutine(BuildOnTerra(buildPrefab));
        }
        else if (playerAmoSlot.amoSlots[2].item.itemId == 18 || playerAmoSlot.amoSlots[2].item.itemId == 19 || playerAmoSlot.amoSlots[2].item.itemId == 20)
        {
            StartCoroutine(BuildWalls(buildPrefab));
        }
        else if (playerAmoSlot.amoSlots[2].item.itemId == 22)
        {
            StartCoroutine(BuildRoof(buildPrefab));
        }
        else if (playerAmoSlot.amoSlots[2].item.itemId == 21)
        {
            StartCoroutine(BuildDoor(buildPrefab));
        }
        else if (playerAmoSlot.amoSlots[2].item.itemId == 33)
        {
            StartCoroutine(BuildBoat(buildPrefab.name));
        }
    }

    /// <summary>
    /// Unlike the other modes, the boat is created with PhotonNetwork.Instantiate by prefab name,
    /// so it exists on all clients, and it is finalized by a buffered DisableComponent RPC. Each
    /// physics step a ray of 5.5 units from castObject moves the preview, and only water makes it
    /// placeable.
    /// </summary>
    IEnumerator BuildBoat(string buildName)
    {
        buildStoper.SetActive(true);
        print("inst: " + buildName);
        GameObject _building = PhotonNetwork.Instantiate(buildName, buildStoper.transform.position, Quaternion.identity, 0);
        build = _building;
        while (building)
        {
            RaycastHit hit;
            if (_building != null && Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
            {
                if (hit.collider.CompareTag("Water"))
                {
                    _building.transform.position = hit.point;
                    // Takes the water collider's rotation so the boat lies along the surface.
                    _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                    _building.GetComponent<BuildingForWater>().canBuild = true;
                    canBuild = true;
                }
                else
                {
                    _building.transform.position = hit.point;
                    _building.GetComponent<BuildingForWater>().canBuild = false;
                    canBuild = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        if (build != null)
        {
            _building.GetComponent<PhotonView>().RPC("DisableComponent", PhotonTargets.AllBuffered);
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }
    /// <summary>
    /// Snaps to a Door-tagged collider's position and rotation; anything else leaves the preview at
    /// the hit point, marked unplaceable. When building is cleared and build is still set, the
    /// preview is finalized with DisableComponent, given an id through SetId, and the slot's item
    /// is used.
    /// </summary>
    IEnumerator BuildDoor(GameObject buildPrefab)
    {
        buildStoper.SetActive(true);
        GameObject _building = Instantiate(buildPrefab, buildStoper.transform.position, Quaternion.identity);
        build = _building;
        while (building)
        {
            RaycastHit hit;
            if (_building != null && Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
            {
                if (hit.collider.CompareTag("Door"))
                {
                    _building.transform.position = hit.collider.transform.position;
                    _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                    _building.GetComponent<BuildingForBaseController>().canBuild = true;
                    canBuild = true;
                }
                else
                {
                    _building.transform.position = hit.point;
                    _building.GetComponent<BuildingForBaseController>().canBuild = false;
                    canBuild = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        if (build != null)
        {
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }
    /// <summary>
    /// Works like BuildDoor but snaps to Roof colliders and adds 90 degrees on x.
    /// </summary>
    IEnumerator BuildRoof(GameObject buildPrefab)
    {
        buildStoper.SetActive(true);
        GameObject _building = Instantiate(buildPrefab, buildStoper.transform.position, Quaternion.identity);
        build = _building;
        while (building)
        {
            RaycastHit hit;
            if (_building != null && Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
            {
                if (hit.collider.CompareTag("Roof"))
                {
                    _building.transform.position = hit.collider.transform.position;
                    _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x + 90, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                    _building.GetComponent<BuildingForBaseController>().canBuild = true;
                    canBuild = true;
                }
                else
                {
                    _building.transform.position = hit.point;
                    _building.GetComponent<BuildingForBaseController>().canBuild = false;
                    canBuild = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        if (build != null)
        {
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }
    /// <summary>
    /// Works like BuildRoof but snaps to Wall colliders.
    /// </summary>
    IEnumerator BuildWalls(GameObject buildPrefab)
    {
        buildStoper.SetActive(true);
        GameObject _building = Instantiate(buildPrefab, buildStoper.transform.position, Quaternion.identity);
        build = _building;
        while (building)
        {
            RaycastHit hit;
            if (_building != null && Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
            {
                if (hit.collider.CompareTag("Wall"))
                {
                    _building.transform.position = hit.collider.transform.position;
                    _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x + 90, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                    _building.GetComponent<BuildingForBaseController>().canBuild = true;
                    canBuild = true;
                }
                else
                {
                    _building.transform.position = hit.point;
                    _building.GetComponent<BuildingForBaseController>().canBuild = false;
                    canBuild = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        if (build != null)
        {
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }
    /// <summary>
    /// The preview follows the hit point on any surface, but it can be placed only on Arena-tagged
    /// ground. There its forward axis points along the surface normal.
    /// </summary>
    IEnumerator BuildOnTerra(GameObject buildPrefab)
    {
        buildStoper.SetActive(true);
        GameObject _building = Instantiate(buildPrefab, buildStoper.transform.position, Quaternion.identity);
        build = _building;
        while (building)
        {
            RaycastHit hit;
            if (_building != null && Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
            {
                _building.transform.position = hit.point;
                if (hit.collider.CompareTag("Arena"))
                {
                    Quaternion normal = Quaternion.LookRotation(hit.normal);
                    _building.transform.rotation = normal;
                    _building.GetComponent<BuildingOnTerraController>().canBuild = true;
                    canBuild = true;
                }
                else
                {
                    _building.GetComponent<BuildingOnTerraController>().canBuild = false;
                    canBuild = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        if (build != null)
        {
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }
    /// <summary>
    /// On a Base collider the preview snaps one unit above it with 90 degrees added on x and
    /// buildIt set. Elsewhere it follows the hit point upright, turned with the player's yaw. This
    /// mode only ever sets canBuild to true. Finalizing checks for BuildingModelController first,
    /// while UseBuild runs either way.
    /// </summary>
    IEnumerator BuildCast(GameObject buildPrefab)
    {
        buildStoper.SetActive(true);
        GameObject _building = Instantiate(buildPrefab, buildStoper.transform.position, Quaternion.identity);
        build = _building;
        while (building)
        {
            RaycastHit hit;
            if (_building != null && Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
            {
                if (hit.collider.CompareTag("Base"))
                {
                    _building.transform.position = hit.collider.transform.position + Vector3.up;
                    _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x + 90, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                    _building.GetComponent<BuildingModelController>().buildIt = true;
                    canBuild = true;
                }
                else
                {
                    _building.transform.position = hit.point;
                    _building.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
                    _building.GetComponent<BuildingModelController>().buildIt = false;
                }
            }
            yield return new WaitForFixedUpdate();
        }

        if (build != null)
        {
            if (_building.GetComponent<BuildingModelController>())
            {
                _building.transform.SendMessage("DisableComponent");
                _building.GetComponent<BuildingId>().SetId();
            }
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }
    /// <summary>
    /// Reads must come in the same order and types as the writes. A new streamed value has to go in
    /// at the same position in both branches, or every later value is read as the wrong type.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(anim.GetBool("Run"));
            stream.SendNext(anim.GetBool("Boat"));
            stream.SendNext(anim.GetBool("Jump"));
            stream.SendNext(anim.GetInteger("WeaponId"));
            stream.SendNext(level);
            stream.SendNext(anim.GetBool("Attack"));
            stream.SendNext(currHp);
            stream.SendNext(isDie);
            stream.SendNext(ArenaScore);
        }
        else
        {
            anim.SetBool("Run", (bool)stream.ReceiveNext());
            anim.SetBool("Boat", (bool)stream.ReceiveNext());
            anim.SetBool("Jump", (bool)stream.ReceiveNext());
            anim.SetInteger("WeaponId", (int)stream.ReceiveNext());
            level = (float)stream.ReceiveNext();
            anim.SetBool("Attack", (bool)stream.ReceiveNext());
            currHp = (float)stream.ReceiveNext();
            isDie = (bool)stream.ReceiveNext();
            ArenaScore = (float)stream.ReceiveNext();
        }
    }
    /// <summary>
    /// Only the master client removes a leaving player's object, which it finds by the name Awake
    /// gave remote copies.
    /// </summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Destroy(GameObject.Find("Network Player " + otherPlayer.ID));
        }
    }
}
