/*
 * Exercises the local player in a game or arena room through real components, checking state, HUD
 * values, prefs and the RPCs the test server recorded. Scenes.InRoom registers the player prefab,
 * connects, creates a room and loads the level, so an object named me exists. The static helpers
 * look up Game, the inventory and PlayerAmoSlot on every access, so they follow the new objects
 * after Application.LoadLevel. Equipment and drops go through the pointer path:
 * SlotScript.OnPointerDown picks a stack up and a target's OnDrop receives it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Spawn and HUD, hunger and death, equipment, inventory, melee and gathering, bow.</summary>
public class PlayerTests : HostTest
{
    /// <summary>
    /// A new pointer event on each use; no position or button is set on it.
    /// </summary>
    static PointerEventData E { get { return new PointerEventData(); } }
    static Game G { get { return Object.FindObjectOfType<Game>(); } }
    static InventoryController Inv { get { return G.inventory; } }
    static PlayerAmoSlot Amo { get { return Object.FindObjectOfType<PlayerAmoSlot>(); } }
    /// <summary>
    /// Photon ID of the local player, expected as the attacker in sent RPCs and in beast assists.
    /// </summary>
    static int Me { get { return PhotonNetwork.player.ID; } }
    static SlotScript Slot(int i) { return Inv.Slots[i].GetComponent<SlotScript>(); }
    static int Count(int id) { return Scenes.Count(Inv, id); }
    static int[] Ids() { return Inv.Item.Select(i => i.itemId).ToArray(); }
    /// <summary>
    /// Adds n of the item, then picks up whichever slot that AddItem touched (idSlotUpdate),
    /// leaving it held for the next OnDrop. Equip drops it on the first PlayerAmoSlot found.
    /// </summary>
    static void Drag(int id, int n = 1) { Inv.AddItem(id, n); Slot(Inv.idSlotUpdate).OnPointerDown(E); }
    static void Equip(int id, int n = 1) { Drag(id, n); Amo.OnDrop(E); }
    /// <summary>
    /// Damages p through the same RPC that swings use, sent to all, with 100 as its second
    /// argument.
    /// </summary>
    static void Hit(NetworkPlayer p, float d) { p.photonView.RPC("OnDmgReceived", PhotonTargets.All, d, 100); }
    /// <summary>
    /// True if any recorded RPC named m went to c's object with damage d and the local player's ID
    /// as its second argument. Both arguments are unboxed as float and int.
    /// </summary>
    static bool Sent(string m, Component c, float d) { return PhotonServer.sentRpcs.Any(r => r.method == m && r.view.gameObject == c.gameObject && (float)r.args[0] == d && (int)r.args[1] == Me); }

    /// <summary>
    /// Adds an AnimatorRef under the man model and steps one frame, so it has been through a frame
    /// before AttackRef or ShotRef is called.
    /// </summary>
    static AnimatorRef Ref(NetworkPlayer me)
    {
        AnimatorRef r = Scenes.Add<AnimatorRef>("ref", me.ManModel.transform);
        Host.Frame();
        return r;
    }

    static Vector3 Front(NetworkPlayer me) { return me.transform.position + me.transform.forward; }

    /// <summary>
    /// Joins a remote player named bob and spawns the Player prefab for them. Hp is then set to 100
    /// so damage checks start from a known value.
    /// </summary>
    static NetworkPlayer Other(Vector3 at)
    {
        NetworkPlayer p = PhotonServer.Instantiate(PhotonServer.AddPlayer("bob"), "Player", at, Quaternion.identity).GetComponent<NetworkPlayer>();
        p.currHp = 100;
        return p;
    }

    /// <summary>
    /// The beast is built inside Host.Build, moved to the given point, given owner id 99 and set to
    /// 50 hp.
    /// </summary>
    static NewBeastController Beast(Vector3 at)
    {
        NewBeastController b = null;
        Host.Build(() =>
        {
            b = Scenes.Beast<NewBeastController>("bear");
            b.transform.position = at;
            b.photonView.ownerId = 99;
            b.currHp = 50;
        });
        return b;
    }

    [Fact] // Own player "me" with cameras, bars, rank, girl icons; another body shows its nick, frozen
    public void SpawnShowsOwnHudAndOthersFrozen()
    {
        // Prefs are set before entering the room so that the spawn reads girl gender and rank 7.
        ZPlayerPrefs.SetInt("Girl", 1);
        ZPlayerPrefs.SetFloat("Rank", 7);
        NetworkPlayer me = Scenes.InRoom();
        Assert.True(me.myCamera[0].enabled);
        Assert.Equal(1f, G.hpBar.fillAmount);
        // The food bar already reads 0.99 right after spawn, checked to 3 decimals.
        Assert.Equal(0.99f, G.foodBar.fillAmount, 3);
        Assert.Equal("7", me.playerRankText.text);
        // The level display goes out as a buffered RPC, which Photon also replays to players who
        // join later.
        Assert.Contains(PhotonServer.bufferedRpcs, r => r.method == "ShowLevel" && r.view == me.photonView);
        Assert.True(G.icons[1].activeSelf && G.icons[3].activeSelf && !G.icons[0].activeSelf);
        Assert.True(me.GirlModel.activeSelf && !me.ManModel.activeSelf);
        // A remote body shows its owner's nick on its own canvas, keeps its camera off and has
        // every Rigidbody axis frozen, so local physics does not move it.
        NetworkPlayer other = Other(Vector3.zero);
        Assert.Equal("bob", other.playerNick.text);
        Assert.True(other.playerCan.enabled && !other.myCamera[0].enabled);
        Assert.Equal(RigidbodyConstraints.FreezeAll, other.GetComponent<Rigidbody>().constraints);
    }

    [Fact] // Food -1 per 3 s, starving costs hp, death by a beast, one respawn 3 s later with one hunger loop
    public void HungerStarvesThenDeathAndRespawn()
    {
        NetworkPlayer me = Scenes.InRoom();
        // One 3-second tick takes the food bar from 0.99 to 0.98.
        Host.Run(3f);
        Assert.Equal(0.98f, G.foodBar.fillAmount, 3);
        // RunUntil steps 0.5 s at a time for up to 400 s until isHungry turns true; hp is still
        // 100 at that point.
        Assert.True(Host.RunUntil(() => me.isHungry, 400f, 0.5f));
        Assert.Equal(100f, me.currHp);
        // Six seconds of starving cost 4 hp: 100 becomes 96, shown as 0.96 on the bar.
        Host.Run(6f, 0.5f);
        Assert.Equal(96f, me.currHp);
        Assert.Equal(0.96f, G.hpBar.fillAmount, 3);
        // Level is set to 1 first so the reset to 0 on death can be seen.
        ZPlayerPrefs.SetInt("Level", 1);
        // 200 damage kills outright. The kill text names Beast, and both the man body and movement
        // are switched off.
        Hit(me, 200f);
        Assert.True(G.killText.enabled);
        Assert.Equal("You have been killed by Beast", G.killText.text);
        Assert.False(me.ManModel.activeSelf || me.GetComponent<PlayerMoveController>().enabled);
        Assert.Equal(0, ZPlayerPrefs.GetInt("Level"));
        // After 3.1 s the player is back with 100 hp and 49 food, body and movement on and the
        // kill text hidden.
        Host.Run(3.1f);
        Assert.Equal(new[] { 100f, 49f }, new[] { me.currHp, me.currFood });
        Assert.True(me.ManModel.activeSelf && me.GetComponent<PlayerMoveController>().enabled && !G.killText.enabled);
        Assert.Equal(0.49f, G.foodBar.fillAmount, 3);
        // Six more seconds take food from 49 to 47, one per 3 s, where a second hunger loop would
        // take it to 45. Only one OnShowBody RPC is sent.
        Host.Run(6f);
        Assert.Equal(47f, me.currFood);
        Assert.Single(PhotonServer.sentRpcs, r => r.method == "OnShowBody");
    }

    [Fact] // Equip, replace (old item back), armour cuts damage, eat, craft back, saved and restored (arrows with their count)
    public void EquipmentReplacesEatsReturnsAndRestores()
    {
        NetworkPlayer me = Scenes.InRoom();
        // Item 6 in the weapon slot (amoSlots index 3) gives 20 damage, shows the crosshair and
        // body piece 9, whose playerAmoId entry is 6, and is saved as AmoId_3.
        Equip(6);
        Assert.Equal(20f, me.Damage);
        Assert.True(G.crosshair.activeSelf && me.playerAmo[9].activeSelf);
        Assert.Equal(6, ZPlayerPrefs.GetInt("AmoId_3"));
        // Dropping item 0 from slot 0 replaces the weapon. Damage falls to 10 and piece 11 (id 0)
        // shows; item 6 returns to the inventory while item 0 leaves it.
        Slot(0).OnPointerDown(E);
        Amo.OnDrop(E);
        Assert.Equal(10f, me.Damage);
        Assert.False(G.crosshair.activeSelf || me.playerAmo[9].activeSelf);
        Assert.True(me.playerAmo[11].activeSelf);
        Assert.Equal(new[] { 1, 0 }, new[] { Count(6), Count(0) });
        // Item 24 gives 15 armour, and a 20-point hit then costs only 12.5 hp, leaving 87.5.
        Equip(24);
        Assert.Equal(15f, me.Armor);
        Hit(me, 20f);
        Assert.Equal(87.5f, me.currHp, 4);
        // Item 11 in the same slot sets armour to 6 and sends 24 back; piece 1 (id 11) shows and
        // piece 4 is hidden.
        Equip(11);
        Assert.Equal(6f, me.Armor);
        Assert.Equal(1, Count(24));
        Assert.True(me.playerAmo[1].activeSelf && !me.playerAmo[4].activeSelf);
        // Dropping a stack of two of item 5 eats one: hp goes from 87.5 to 90.5, food to 100, and
        // one is left in the inventory.
        Equip(5, 2);
        Assert.Equal(new[] { 90.5f, 100f }, new[] { me.currHp, me.currFood });
        Assert.Equal(0.905f, G.hpBar.fillAmount, 3);
        Assert.Equal(1, Count(5));
        // Item 1 dropped on the equipment is not equipped: all 3 stay in the inventory and damage
        // and armour are unchanged.
        Equip(1, 3);
        Assert.Equal(3, Count(1));
        Assert.Equal(new[] { 10f, 6f }, new[] { me.Damage, me.Armor });
        // After 25 of item 14 go to the equipment, the Game level is reloaded and two frames are
        // stepped. The new me must come back with weapon 0, armour 11 and currAmo 25 from the
        // saved prefs.
        Equip(14, 25);
        Application.LoadLevel("Game");
        Host.Frame();
        Host.Frame();
        me = GameObject.Find("me").GetComponent<NetworkPlayer>();
        Assert.Equal(new[] { 0, 11 }, new[] { Amo.amoSlots[3].item.itemId, Amo.amoSlots[1].item.itemId });
        Assert.Equal(new[] { 10f, 6f, 25f }, new[] { me.Damage, me.Armor, me.currAmo });
        Assert.True(me.playerAmo[11].activeSelf && me.playerAmo[1].activeSelf);
    }

    [Fact] // Stack vs free slot, full inventory, AddSlots, background drop, kept across starts
    public void InventoryStacksFillsDragsAndKeeps()
    {
        Scenes.InRoom();
        InventoryController inv = Inv;
        // A new inventory starts with ids 0, 4 and -1 in its first three slots, and slot 1 shows a
        // count of 1.
        Assert.Equal(new[] { 0, 4, -1 }, Ids().Take(3));
        Assert.True(Slot(1).icon.enabled);
        Assert.Equal("1", Slot(1).count.text);
        int[] at = new int[4];
        // idSlotUpdate records the slot each AddItem used. Item 1 takes free slot 2, item 7 slot
        // 3, more of item 1 stack onto slot 2 (now 5), and the second item 7 takes slot 4 instead
        // of stacking.
        inv.AddItem(1, 3); at[0] = inv.idSlotUpdate;
        inv.AddItem(7, 1); at[1] = inv.idSlotUpdate;
        inv.AddItem(1, 2); at[2] = inv.idSlotUpdate;
        inv.AddItem(7, 1); at[3] = inv.idSlotUpdate;
        Assert.Equal(new[] { 2, 3, 2, 4 }, at);
        Assert.Equal(5, inv.Item[2].itemValue);
        // Five more of item 8 leave the ids unchanged from then on: item 9 is refused, while item
        // 1 still stacks, going from 5 to 6.
        for (int i = 5; i < 10; i++) inv.AddItem(8, 1);
        int[] full = Ids();
        inv.AddItem(9, 1);
        inv.AddItem(1, 1);
        Assert.Equal(full, Ids());
        Assert.Equal(6, inv.Item[2].itemValue);
        // AddSlots activates slot 14, and the next item 9 lands in slot 10.
        inv.AddSlots();
        Assert.True(inv.Slots[14].activeSelf);
        inv.AddItem(9, 1);
        Assert.Equal(10, inv.idSlotUpdate);
        BackgroundSlot bg = Scenes.Wire(Scenes.Add<BackgroundSlot>("bg"));
        bg.inventory = inv;
        // Dropping item 0 on the background puts it back in slot 0 with no menu, but the stack
        // from slot 2 opens the destroy menu. Closing the menu keeps all 6; OnDestroyItem removes
        // every item 1.
        Slot(0).OnPointerDown(E);
        Assert.True(!Slot(0).icon.enabled && inv.dragIcon.enabled);
        bg.OnDrop(E);
        Assert.Equal(0, inv.Item[0].itemId);
        Assert.True(Slot(0).icon.enabled && !inv.dragIcon.enabled && !bg.dstroyMenu.activeSelf);
        Slot(2).OnPointerDown(E);
        bg.OnDrop(E);
        Assert.True(bg.dstroyMenu.activeSelf);
        bg.OnCloseDstrMenu();
        Assert.Equal("6", Slot(2).count.text);
        Slot(2).OnPointerDown(E);
        bg.OnDrop(E);
        bg.OnDestroyItem();
        Assert.Equal(0, Count(1));
        int[] kept = Ids();
        // After a reload the inventory is a new object with the same ids, and slot 14 is still
        // active.
        Application.LoadLevel("Game");
        Host.Frame();
        Host.Frame();
        Assert.NotSame(inv, Inv);
        Assert.Equal(kept, Ids());
        Assert.True(Inv.Slots[14].activeSelf);
    }

    [Fact] // Hot bar toggles; a hot slot remembers gear or food and a click uses one (HotDrop)
    public void HotBarTogglesAndHotSlotsUseOne()
    {
        NetworkPlayer me = Scenes.InRoom();
        // Five HotSlot children, each with an icon Image, are added before Wire fills the
        // remaining fields, and a frame is stepped before use.
        HotBar bar = Scenes.Add<HotBar>("HotBar");
        for (int i = 0; i < 5; i++)
        {
            Scenes.Add<HotSlot>("hot" + i, bar.transform).inventoryPlayer = Amo;
            Scenes.Add<UnityEngine.UI.Image>("icon", bar.transform.GetChild(i));
        }
        Scenes.Wire(bar);
        Host.Frame();
        // With the change field open, the first OnOpenHot fires CloseHot and hides the field; the
        // second fires OpenHot and clears close.
        bar.OpenChangeField();
        bar.OnOpenHot();
        Assert.True(bar.anim.GetTrigger("CloseHot") && !bar.ChangeField.activeSelf);
        bar.OnOpenHot();
        Assert.True(bar.anim.GetTrigger("OpenHot") && !bar.close);
        HotSlot gear = bar.slots[0], food = bar.slots[1];
        // Item 0 goes into the weapon slot first, so that clicking the gear slot has something to
        // swap back.
        Slot(0).OnPointerDown(E);
        Amo.OnDrop(E);
        // Dropping item 9 on a hot slot remembers it and shows its icon without taking it from the
        // inventory.
        Drag(9);
        gear.OnDrop(E);
        Assert.Equal(new[] { 9, 1 }, new[] { gear.item.itemId, Count(9) });
        Assert.True(gear.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().enabled);
        // A click uses one: 9 moves to the weapon slot, 0 goes back to the inventory, and damage
        // 30 and the crosshair follow. With no 9 left, a second click keeps the slot's item 9.
        gear.OnPointerClick(E);
        Assert.Equal(new[] { 9, 0, 1 }, new[] { Amo.amoSlots[3].item.itemId, Count(9), Count(0) });
        Assert.True(me.Damage == 30f && G.crosshair.activeSelf);
        gear.OnPointerClick(E);
        Assert.Equal(9, gear.item.itemId);
        // Two of item 16 go on the second slot. After a 40 hit leaves 60 hp, one click eats one,
        // giving 75 hp and full food.
        Drag(16, 2);
        food.OnDrop(E);
        Hit(me, 40f);
        food.OnPointerClick(E);
        Assert.Equal(new[] { 75f, 100f }, new[] { me.currHp, me.currFood });
        Assert.Equal(1, Count(16));
    }

    [Fact] // A swing hits a player (arena kill scores) and a beast
    public void MeleeHitsPlayerAndBeastArenaKillScores()
    {
        NetworkPlayer me = Scenes.InRoom("Arena");
        // With item 55 equipped, the other player stands one unit ahead at 20 hp, so one 20-damage
        // swing kills.
        AnimatorRef ar = Ref(me);
        Equip(55);
        NetworkPlayer other = Other(Front(me));
        other.currHp = 20;
        other.level = 2;
        ar.AttackRef();
        Assert.True(Sent("OnDmgReceived", other, 20f));
        Assert.True(other.isDie);
        // Killing this level-2 player in the arena gives 10 points, 1000 exp, 10 arena score, one
        // Photon score and a score text of 10.
        Assert.Equal(new[] { 10f, 1000f, 10f }, new[] { ZPlayerPrefs.GetFloat("Points"), ZPlayerPrefs.GetFloat("Exp"), me.ArenaScore });
        Assert.Equal(1, PhotonNetwork.player.GetScore());
        Assert.Equal("10", G.GetComponent<LocalInArenaTimer>().scoreText.text);
        // The other player is moved away so the next swing reaches only the beast, which adds the
        // attacker's ID to asists.
        other.transform.position = Vector3.one * 50;
        NewBeastController beast = Beast(Front(me));
        ar.AttackRef();
        Assert.True(Sent("OnDamageReceived", beast, 20f));
        Assert.Contains(Me, beast.asists);
    }

    [Theory] // The right tool gathers its resource, which disappears when spent; the wrong one does nothing
    [InlineData(0, "Wood", 1)]
    [InlineData(55, "Wood", 1)]
    [InlineData(4, "Stone", 3)]
    [InlineData(10, "Stone", 3)]
    [InlineData(4, "Ore", 2)]
    [InlineData(10, "Ore", -1)]
    [InlineData(4, "Wood", -1)]
    public void ToolsGatherTheirResource(int tool, string tag, int gain)
    {
        // Each case puts a tagged resource holding one unit a step ahead and swings. gain is the
        // item id expected (1, 2 or 3), or -1 for no yield: tool 4 on Ore adds one of item 2 and
        // removes the spent object, while tool 10 on Ore adds nothing and the object stays.
        NetworkPlayer me = Scenes.InRoom();
        AnimatorRef ar = Ref(me);
        Equip(tool);
        GameObject res = Scenes.Go(tag, null, tag);
        res.transform.position = Front(me);
        res.AddComponent<BoxCollider>();
        res.AddComponent<ResourceController>().resCount = 1;
        ar.AttackRef();
        // One frame lets the destroyed resource disappear before GameObject.Find runs.
        Host.Frame();
        Assert.Equal(gain < 0 ? 0 : 1, Count(1) + Count(2) + Count(3));
        if (gain > 0) Assert.Equal(1, Count(gain));
        Assert.Equal(gain < 0, GameObject.Find(tag) != null);
    }

    [Fact] // Arrows carry damage and shooter, hit a beast or player or vanish, expire; slot 7 refills from one stack
    public void BowShootsRefillsAndArrowsHitOrVanish()
    {
        NetworkPlayer me = Scenes.InRoom();
        // Registers an arrow object with a disabled collider and a halo child so that ShotRef can
        // spawn arrowInst(Clone).
        Host.Build(() =>
        {
            GameObject a = Scenes.Go("arrowInst");
            a.AddComponent<PhotonView>();
            a.AddComponent<Rigidbody>();
            a.AddComponent<BoxCollider>().enabled = false;
            a.AddComponent<ArrowController>().halo = Scenes.Go("halo", a.transform);
            Resources.Register("arrowInst", a);
        });
        AnimatorRef ar = Ref(me);
        NetworkPlayer other = Other(Vector3.one * 50);
        NewBeastController beast = Beast(Vector3.one * 60);
        GameObject wall = Scenes.Go("wall");
        // Slot 7 gets one arrow. The inventory gets a stack of 10 and slot 14 a copy of it, making
        // two stacks. The first shot refills from one stack only (1 + 10 = 11, then 10), so after
        // four shots 7 are left and the other 10 stay in the inventory.
        Equip(6);
        Equip(14);
        Inv.AddItem(14, 10);
        Inv.Item[14] = Inv.Item[Inv.idSlotUpdate].Copy();
        Component[] targets = { beast.GetComponent<Collider>(), other.GetComponent<Collider>(), wall.AddComponent<BoxCollider>() };
        // Each of the first three arrows carries 20 damage and the shooter's ID, and is destroyed
        // after hitting the beast, the player (100 to 80) and a plain wall in turn. The fourth is
        // left flying.
        for (int i = 0; i < 4; i++)
        {
            ar.ShotRef();
            ArrowController a = GameObject.Find("arrowInst(Clone)").GetComponent<ArrowController>();
            Assert.Equal(new[] { 20f, Me }, new[] { a.damage, a.formId });
            Assert.Equal(10 - i, me.currAmo);
            if (i == 3) break;
            a.SendMessage("OnCollisionEnter", new Collision((Collider)targets[i]));
            Host.Frame();
            Assert.True(a == null);
        }
        Assert.Equal(new[] { 14, 7, 10 }, new[] { Amo.amoSlots[7].item.itemId, Amo.amoSlots[7].item.itemValue, Count(14) });
        Assert.Contains(Me, beast.asists);
        Assert.Equal(80f, other.currHp);
        // That arrow still exists after 19 s and is gone 1.1 s later, so it expires at about 20 s.
        Host.Run(19f);
        Assert.NotNull(GameObject.Find("arrowInst(Clone)"));
        Host.Run(1.1f);
        Assert.Null(GameObject.Find("arrowInst(Clone)"));
    }
}
