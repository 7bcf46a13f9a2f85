using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Xunit;

public class WorldTests : HostTest
{
    NetworkPlayer me;
    Game game;
    InventoryController inv;

    void Start(string level = "Game") { me = Scenes.InRoom(level); game = me.Manager; inv = game.inventory; }

    void Put(int slot, int id, int n) { inv.Item[slot] = game.GetComponent<ItemDatabase>().items[id].Copy(); inv.Item[slot].itemValue = n; }

    int Count(int id) { return Scenes.Count(inv, id); }

    static PlayerAmoSlot Amo { get { return GameObject.FindGameObjectWithTag("PlayerAmo").GetComponent<PlayerAmoSlot>(); } }

    // Picks up the item in an inventory slot and drops it on the equipment panel.
    void Equip(int slot) { inv.Slots[slot].GetComponent<SlotScript>().OnPointerDown(new PointerEventData()); Amo.OnDrop(new PointerEventData()); }

    static BoxCollider Box(string tag, Vector3 pos, float size = 1, Transform parent = null)
    {
        BoxCollider b = Scenes.Add<BoxCollider>(tag, parent, tag);
        b.transform.position = pos;
        b.size = new Vector3(size, 1, size);
        return b;
    }

    static void Key(string name, float v = 1) { CrossPlatformInputManager.SetAxis(name, v); }

    NewBeastController SpawnBear(int type)
    {
        Host.Build(() =>
        {
            NewBeastController b = Scenes.Beast<NewBeastController>("Bear");
            b.waypointer = Scenes.Go("wp", b.transform);
            b.maxHp = 20; b.Damage = 7; b.AttackDistance = 2; b.beastType = type; b.walkSpeed = 2; b.runSpeed = 6;
            Resources.Register("Bear", b.gameObject);
        });
        me.spawnTroller.beastNames = new[] { "Bear" };
        me.spawnTroller.maxBeasts = 1;
        Assert.True(Host.RunUntil(() => GameObject.FindGameObjectWithTag("Beast") != null, 11));
        return GameObject.FindGameObjectWithTag("Beast").GetComponent<NewBeastController>();
    }

    // The other beast script a prefab may hold; owned by the given player, else by this client.
    static BeastController OldBeast(Vector3 at, int type, int owner = 0)
    {
        BeastController b = null;
        Host.Build(() =>
        {
            b = Scenes.Beast<BeastController>("Old");
            b.waypointer = Scenes.Go("wp", b.transform);
            b.maxHp = 20; b.beastType = type; b.transform.position = at; b.photonView.ownerId = owner;
        });
        return b;
    }

    // True when no new wander starts over a few physics steps (each start moves the waypointer).
    static bool Settled(NewBeastController b)
    {
        Vector3 w = b.waypointer.transform.localPosition;
        Host.Run(0.1f);
        return w == b.waypointer.transform.localPosition;
    }

    [Fact] // The 3 s bar, needs taken across stacks, crafted item added; too little takes and makes nothing, and leaves no slots for the next craft; meat cooks
    public void CraftingTakesNeedsAndMakesTheItem()
    {
        Start();
        CraftController craft = game.GetComponent<CraftController>();
        craft.makingProgress.fillAmount = 0;
        Put(2, 1, 30); Put(3, 1, 30); Put(4, 3, 60);
        craft.MakingButt(1);
        Assert.True(craft.makingBar.activeSelf);
        Host.Run(1.5f);
        Assert.InRange(craft.makingProgress.fillAmount, 0.4f, 0.6f);
        Assert.Equal(60, Count(1));
        Host.Run(1.6f);
        Assert.False(craft.makingBar.activeSelf);
        Assert.Equal(new[] { 10, 10, 1 }, new[] { Count(1), Count(3), Count(7) });
        Assert.Equal("10", inv.Slots[3].GetComponent<SlotScript>().count.text);
        craft.MakingButt(1);
        Assert.False(craft.makingBar.activeSelf);
        Host.Run(3.1f);
        Assert.Equal(new[] { 10, 10, 1 }, new[] { Count(1), Count(3), Count(7) });
        Put(3, 2, 40); Put(5, 1, 60); Put(6, 3, 60);
        craft.MakingButt(1);
        Host.Run(3.1f);
        Assert.Equal(new[] { 10, 20, 40 }, new[] { Count(1), Count(3), Count(2) });
        inv.AddItem(5, 2);
        craft.MakingMeat();
        Host.Run(3.1f);
        Assert.Equal(new[] { 1, 1 }, new[] { Count(5), Count(16) });
    }

    [Fact] // A campfire dropped on a wall in slot 2 is placed red/green on "Arena", Attack finishes it, it is sent and used; a later player gets the list
    public void BuildingIsPlacedSentAndUsed()
    {
        Start();
        Host.Build(() =>
        {
            BuildingOnTerraController t = Scenes.Add<BuildingOnTerraController>("Campfire");
            t.llider = t.gameObject.AddComponent<BoxCollider>();
            t.llider.enabled = false;
            t.rnd = t.gameObject.AddComponent<Renderer>();
            t.itsFire = true;
            t.fire = Scenes.Go("fire", t.transform, null, false);
            t.gameObject.AddComponent<BuildingId>().enabled = false;
            Resources.Register("Campfire", t.gameObject);
            Amo.buildingPrefabs = new[] { t.gameObject };
            Amo.buldingNames = new[] { "campfire" };
        });
        BoxCollider ground = Box("Untagged", new Vector3(0, 0, 3));
        Put(5, 18, 1);
        Equip(5);
        Put(2, 12, 1);
        Equip(2);
        Host.Run(0.1f);
        GameObject b = me.build;
        Renderer r = b.GetComponent<Renderer>();
        Assert.Equal(Color.red, r.material.color);
        ground.tag = "Arena";
        Host.Run(0.1f);
        Assert.Equal(Color.green, r.material.color);
        Assert.Equal(12, Amo.amoSlots[2].item.itemId);
        CrossPlatformInputManager.SetButtonDown("Attack");
        Host.Run(0.1f);
        Assert.Null(b.GetComponent<BuildingOnTerraController>());
        Assert.True(b.GetComponent<BoxCollider>().enabled && b.GetComponent<BuildingId>().enabled && b.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(Color.white, r.material.color);
        Assert.Equal(new Vector3(0, 0, 2.5f), b.transform.position);
        Assert.Single(PhotonServer.sentRpcs, x => x.method == "OnBuilding" && x.target == PhotonTargets.Others && x.player == null);
        Assert.Equal(-1, Amo.amoSlots[2].item.itemId);
        Assert.Equal(new[] { 0, 1 }, new[] { Count(12), Count(18) });
        Assert.False(me.ManAnimator.GetBool("Attack"));
        PhotonPlayer bob = PhotonServer.AddPlayer("Bob");
        Host.Run(0.1f);
        Assert.Single(PhotonServer.sentRpcs, x => x.method == "OnBuilding" && x.player == bob);
    }

    [Fact] // A roof dropped while a foundation is placed: Attack on "Roof" finishes the roof, sends it once and uses one roof; a preview off the ground is red
    public void RoofReplacingAFoundationIsBuilt()
    {
        Start();
        Host.Build(() =>
        {
            BuildingModelController f = Scenes.Add<BuildingModelController>("Foundation");
            f.gameObject.AddComponent<Renderer>();
            f.gameObject.AddComponent<BuildingId>();
            f.chekPoinsts = new[] { f.transform, f.transform, f.transform, f.transform };
            f.llider = new BoxCollider[0];
            BuildingForBaseController r = Scenes.Add<BuildingForBaseController>("Roof");
            r.rnd = r.gameObject.AddComponent<Renderer>();
            r.gameObject.AddComponent<BuildingId>();
            r.llider = new Collider[0];
            Resources.Register("Foundation", f.gameObject);
            Resources.Register("Roof", r.gameObject);
            Amo.buildingPrefabs = new[] { f.gameObject, r.gameObject };
            Amo.buldingNames = new[] { "foundation", "roof" };
        });
        Box("Roof", new Vector3(0, 0, 3));
        Put(2, 17, 1); Put(3, 22, 1); Put(4, 22, 1);
        Equip(2);
        Host.Run(0.1f);
        Equip(3);
        Host.Run(0.1f);
        GameObject roof = me.build;
        CrossPlatformInputManager.SetButtonDown("Attack");
        Host.Run(0.1f);
        Assert.Null(roof.GetComponent<BuildingForBaseController>());
        Assert.Single(PhotonServer.sentRpcs, x => x.method == "OnBuilding");
        Assert.Equal(new[] { 1, 0, 22 }, new[] { Count(17), Count(22), Amo.amoSlots[2].item.itemId });

        // A foundation preview turns red when a later checkpoint leaves the "Arena" ground.
        BuildingModelController f = null;
        Host.Build(() =>
        {
            f = Scenes.Add<BuildingModelController>("Preview");
            f.gameObject.AddComponent<Renderer>();
            f.gameObject.AddComponent<BuildingId>();
            f.chekPoinsts = new[] { f.transform, f.transform, f.transform, Scenes.Go("corner", f.transform).transform };
            f.transform.position = Vector3.up * 10;
        });
        Box("Arena", Vector3.up * 9, 3);
        Host.Run(0.1f);
        Assert.True(me.canBuild);
        f.chekPoinsts[3].position = new Vector3(9, 10, 0);
        Host.Run(0.1f);
        Assert.False(me.canBuild);
        Assert.Equal(Color.red, f.GetComponent<Renderer>().material.color);
    }

    [Fact] // Input moves and turns the own player, Run set, Jump only from ground, Attack swings, ChangeBody swaps bodies
    public void MovementFollowsInput()
    {
        Start();
        Rigidbody rb = me.GetComponent<Rigidbody>();
        Key("Vertical"); Key("Mouse X");
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.5f);
        Assert.Equal(5f, rb.velocity.magnitude, 3);
        Assert.InRange(me.transform.position.magnitude, 1.5f, 2.5f);
        Assert.InRange(me.transform.eulerAngles.y, 95f, 105f);
        Assert.False(me.ManAnimator.GetBool("Run"));
        CrossPlatformInputManager.SetButtonUp("Jump");
        Key("Mouse X", 0);
        Box("Ground", me.transform.position + Vector3.down * 1.2f, 10);
        Host.Run(0.1f);
        Assert.True(me.ManAnimator.GetBool("Run"));
        Assert.Equal(0f, rb.velocity.y);
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.1f);
        Assert.Equal(5f, rb.velocity.y);
        CrossPlatformInputManager.SetButtonDown("Attack");
        Host.Frame();
        Assert.True(me.ManAnimator.GetBool("Attack"));
        me.GetComponent<PlayerMoveController>().ChangeBody();
        Assert.False(me.ManModel.activeSelf);
        Assert.True(me.GirlModel.activeSelf);
    }

    [Fact] // Near a boat the button shows, boarding follows the circuit, Level2 drops the player there, saved for the next start
    public void BoatCarriesThePlayerToLevel2()
    {
        Start();
        Vector3 p = new Vector3(50, 0, 0);
        game.playerPoints[1].position = p;
        game.boatPoints[1].position = p * 2;
        BoatController boat = null;
        Host.Build(() =>
        {
            boat = Scenes.Go("Boat").AddComponent<WaypointProgressTracker>().gameObject.AddComponent<BoatController>();
            Scenes.Add<WaypointCircuit>("Circuit", null, "WayCircle").waypoints = new[] { Scenes.Go("wp").transform };
            GameObject.Find("wp").transform.position = new Vector3(0, 0, 40);
        });
        BoxCollider seat = Box("Boat", Vector3.zero, 1, boat.transform);
        Host.Frame();
        me.SendMessage("OnTriggerEnter", seat);
        Assert.True(game.boatButton.activeSelf);
        game.OnBoatPlayer();
        Host.Run(1);
        Assert.InRange(me.transform.position.z, 9f, 11f);
        me.SendMessage("OnTriggerEnter", Box("Level2", Vector3.up * 99));
        Assert.Equal(p, me.transform.position);
        Assert.Equal(p * 2, boat.transform.position);
        Assert.Equal(1, ZPlayerPrefs.GetInt("Level"));
        SceneManager.sceneLoaded += (s, m) => Object.FindObjectOfType<Game>().playerPoints[1].position = p;
        Application.LoadLevel("Game");
        Host.Frame();
        Assert.Equal(p, GameObject.Find("me").transform.position);
    }

    [Fact] // A spawned beast chases and bites the own player, takes hits from every client, dies, is counted down and looted; an unlooted body goes after 30 s; a beast dies on a client that does not own it; a chase ignores a far player and ends at a dead target
    public void BeastsSpawnChaseDieAndAreLooted()
    {
        Start();
        NewBeastController b = SpawnBear(2);
        Assert.InRange(Vector3.Distance(b.transform.position, me.transform.position), 0, 30);
        b.transform.position = new Vector3(0, 0, 8);
        Host.Run(2);
        Assert.True(b.GetComponent<Animator>().GetBool("Attack"));
        b.BeastAttack();
        Assert.Equal(93, me.currHp);
        PhotonPlayer bob = PhotonServer.AddPlayer("Bob");
        b.OnDamageReceived(5, bob.ID);
        me.Damage = 30;
        me.Attack();
        Assert.Equal(new[] { bob.ID, PhotonNetwork.player.ID }, b.asists);
        Assert.True(b.isDie && b.GetComponent<Animator>().GetTrigger("Death"));
        Assert.True(Host.RunUntil(() => GameObject.FindGameObjectsWithTag("Beast").Length == 2, 11));
        NewBeastController b2 = GameObject.FindGameObjectsWithTag("Beast").Select(g => g.GetComponent<NewBeastController>()).Single(x => x != b);
        me.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
        game.OnLootButton();
        Host.Frame();
        Assert.True(b == null && !game.lootButton.activeSelf);
        Assert.InRange(Count(5), 1, 3);
        b2.OnDamageReceived(99, bob.ID);
        me.SendMessage("OnTriggerEnter", b2.GetComponent<Collider>());
        Assert.False(game.lootButton.activeSelf);
        Host.Run(29);
        Assert.True(b2 != null);
        Host.Run(1.1f);
        Assert.True(b2 == null);

        // A client that does not own a beast sees the killing hit that comes before the synced hp.
        NewBeastController theirs = PhotonServer.Instantiate(bob, "Bear", Vector3.one * 40, Quaternion.identity).GetComponent<NewBeastController>();
        BeastController old = OldBeast(Vector3.one * 40, 2, bob.ID);
        theirs.currHp = old.currHp = 20;
        theirs.OnDamageReceived(25, bob.ID);
        old.OnDamageReceived(25, bob.ID);
        Assert.True(theirs.isDie && old.isDie);

        // A chase goes on while another player, listed first, is out of range; a dead target ends it
        // with one wander.
        NetworkPlayer body = PhotonServer.Instantiate(bob, "Player", new Vector3(0, 0, 60), Quaternion.identity).GetComponent<NetworkPlayer>();
        NewBeastController chaser = PhotonNetwork.Instantiate("Bear", new Vector3(0, 0, 62), Quaternion.identity, 0).GetComponent<NewBeastController>();
        BeastController mine = OldBeast(me.transform.position + Vector3.forward * 3, 2);
        Host.Run(0.1f);
        Assert.True(Settled(chaser) && mine.GetComponent<Animator>().GetBool("Run"));
        body.isDie = true;
        Host.Run(0.1f);
        Assert.True(Settled(chaser));
    }

    [Fact] // A fleeing beast starts one wander; a beast with no player within 65 stays while the own player is on the boat, else despawns and is counted down; a far body is not
    public void FarBeastDespawnsUnlessOnBoat()
    {
        Start();
        NewBeastController b = SpawnBear(0);
        b.transform.position = me.transform.position + Vector3.forward;
        Host.Run(0.1f);
        Assert.True(Settled(b));
        b.transform.position = new Vector3(100, 0, 0);
        me.ontheBoat = true;
        Host.Run(11);
        Assert.True(b != null);
        me.ontheBoat = false;
        Assert.True(Host.RunUntil(() => b == null, 11));
        Host.Frame();
        Assert.Single(GameObject.FindGameObjectsWithTag("Beast"));

        // A body left far away is not removed and counted down a second time.
        NewBeastController dead = GameObject.FindGameObjectWithTag("Beast").GetComponent<NewBeastController>();
        BeastController old = OldBeast(me.transform.position + Vector3.forward * 10, 0);
        Host.Frame();
        dead.OnDamageReceived(99, 1);
        old.OnDamageReceived(99, 1);
        dead.transform.position = old.transform.position = Vector3.one * 100;
        Host.Run(11);
        Assert.True(dead != null && old != null);
    }

    [Fact] // The stat list ranks players by Photon score with their arena score (sent through the stream), live only while open; the timer shows the score
    public void ArenaStatsFollowScores()
    {
        PhotonNetwork.playerName = "Me";
        Start("Arena");
        PhotonPlayer bob = PhotonServer.AddPlayer("Bob");
        bob.SetScore(3);
        NetworkPlayer other = PhotonServer.Instantiate(bob, "Player", Vector3.zero, Quaternion.identity).GetComponent<NetworkPlayer>();
        PhotonServer.Serialize(other.photonView, false, false, false, 0, 4f, false, 100f, false, 15f);
        me.ArenaScore = 5;
        PhotonNetwork.player.SetScore(1);
        Host.Run(0.1f);
        Assert.Equal(new[] { 4f, 5f }, new[] { other.level, (float)PhotonServer.Serialized(me.photonView)[8] });
        ArenaStatList l = Scenes.Add<ArenaStatList>("Stats");
        l.statList = Scenes.Go("list", null, null, false);
        l.playerNames = Enumerable.Range(0, 3).Select(i => Scenes.Add<Text>("n", l.transform).gameObject).ToArray();
        foreach (GameObject n in l.playerNames) { Scenes.Add<Text>("s", n.transform); Scenes.Add<Text>("a", n.transform); }
        System.Func<string> rows = () => string.Join("|", l.playerNames.Select(n => string.Join(",", n.GetComponentsInChildren<Text>(true).Select(t => t.text))));
        Host.Frame();
        Assert.Equal("Bob,3,15|Me,1,5|,,", rows());
        l.OnOpenStat();
        PhotonNetwork.player.SetScore(9);
        Host.Frame();
        Assert.True(l.statList.activeSelf);
        Assert.Equal("Me,9,5|Bob,3,15|,,", rows());
        l.OnCloseStat();
        bob.SetScore(20);
        Host.Frame();
        Assert.False(l.statList.activeSelf);
        Assert.Equal("Me,9,5|Bob,3,15|,,", rows());
        LocalInArenaTimer timer = game.GetComponent<LocalInArenaTimer>();
        timer.UpdateScore();
        Assert.Equal("5", timer.scoreText.text);
    }

    [Fact] // Main menu dialog, campfire prompt, kill text; OnMainMenu sets FiveSec, zeroes the score and leaves for Login
    public void HudPromptsAndLeaving()
    {
        Start();
        game.OnOpenToTheMainMenu();
        Assert.True(game.tothemainMenu.activeSelf);
        game.OnCloseToTheMainMenu();
        Assert.False(game.tothemainMenu.activeSelf);
        BoxCollider fire = Box("Fire", Vector3.up * 99);
        game.comeCampfire.SetActive(true);
        me.SendMessage("OnTriggerEnter", fire);
        Assert.False(game.comeCampfire.activeSelf);
        me.SendMessage("OnTriggerExit", fire);
        Assert.True(game.comeCampfire.activeSelf);
        game.OnKillText("Bob");
        Assert.True(game.killText.enabled && game.killText.text == "You have been killed by Bob");
        game.OffKilText();
        Assert.False(game.killText.enabled);
        PhotonNetwork.player.SetScore(4);
        game.OnMainMenu();
        Assert.True(game.levaeScreen.activeSelf && ZPlayerPrefs.GetInt("FiveSec") == 1 && PhotonNetwork.player.GetScore() == 0);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Login", 1));
        Assert.Null(PhotonNetwork.room);
    }

    [Fact] // Recipe 2 with no wood makes nothing
    public void CraftingChecksEveryRecipe()
    {
        Start();
        game.GetComponent<CraftController>().MakingButt(2);
        Host.Run(3.1f);
        Assert.Equal(0, Count(8));
    }
}
