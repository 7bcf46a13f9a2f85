/*
 * Builds the objects each level and prefab would hold, so tests drive real game components with no
 * scene file. Scenes.Play hooks SceneManager.sceneLoaded to Build, which picks the Login, Loading,
 * Lobby or Game/Arena builder by level name. Wire then fills any public engine-typed fields left
 * empty, by reflection. Prefabs are made inside Host.Build and handed to Resources.Register so
 * spawning can copy them. Tests in the assembly run one at a time because the host, the prefs and
 * the static reward flags are shared.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Cameras;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts and ends with a new engine, server and prefs, and no reward waiting.</summary>
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// The reward flags are static on AdvertiseService, so they are cleared as well; one left set
    /// would pay out in the next test.
    /// </summary>
    protected HostTest()
    {
        Host.Reset();
        AdvertiseService.OpenBag = AdvertiseService.FiveRes = AdvertiseService.DobleExp = false;
    }
    public void Dispose() { Host.Reset(); }
}

/// <summary>
/// Plays the engine host's part: builds the objects a scene or prefab would hold, wired as the
/// editor would wire them, and loads levels through the stand-in engine.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Every object gets a RectTransform, so UI components added later find one. It is parented
    /// with worldPositionStays false, and its active state is set last.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
    {
        return Go(name, parent, tag).AddComponent<T>();
    }

    /// <summary>
    /// Fills every empty public field of an engine type (GameObject, Transform, a UI or engine
    /// component, and arrays of them) with a new child named after the field, as a scene would.
    /// GameObjects are made inactive unless active is set; arrays get length entries.
    /// </summary>
    public static T Wire<T>(T c, bool active = false, int length = 12) where T : Component
    {
        // Only public instance fields are looked at, and a field already set is left alone. That
        // is why Lobby assigns inventory and menuC before calling Wire.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (t.IsArray && Wireable(t.GetElementType()) && (f.GetValue(c) == null || ((Array)f.GetValue(c)).Length == 0))
            {
                Array a = Array.CreateInstance(t.GetElementType(), length);
                // Array entries are named after the field plus their index: a field x wired with
                // length 3 gets x0, x1 and x2.
                for (int i = 0; i < length; i++) a.SetValue(Part(t.GetElementType(), f.Name + i, c.transform, active), i);
                f.SetValue(c, a);
            }
            else if (Wireable(t) && (f.GetValue(c) as UnityEngine.Object) == null)
                f.SetValue(c, Part(t, f.Name, c.transform, active));
        }
        return c;
    }

    /// <summary>
    /// Only GameObject, AudioClip and components from the engine's own assembly are created. Game
    /// scripts must be added by hand, as Lobby does with inventory and menuC.
    /// </summary>
    static bool Wireable(Type t)
    {
        return t == typeof(GameObject) || t == typeof(AudioClip)
            || (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly);
    }

    static object Part(Type t, string name, Transform parent, bool active)
    {
        if (t == typeof(AudioClip)) return new AudioClip();
        // Only GameObject fields take the active flag; a component's host object is always active.
        // GetComponent comes first so that a Transform or RectTransform field gets the one Go
        // already added instead of a second.
        GameObject go = Go(name, parent, null, t != typeof(GameObject) || active);
        if (t == typeof(GameObject)) return go;
        return go.GetComponent(t) ?? go.AddComponent(t);
    }

    /// <summary>How many of an item the inventory holds, over all its stacks.</summary>
    public static int Count(InventoryController inv, int id)
    {
        // Sums itemValue over every stack with the id; an id not present gives 0.
        return inv.Item.Where(i => i.itemId == id).Sum(i => i.itemValue);
    }

    /// <summary>A beast as its prefab holds it: the agent stays off until its owner's Awake.</summary>
    public static T Beast<T>(string name) where T : Component
    {
        GameObject go = Go(name, null, "Beast");
        go.AddComponent<PhotonView>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<NavMeshAgent>().enabled = false;
        return go.AddComponent<T>();
    }

    /// <summary>Builds each level's objects when it loads, then asks for the first level.</summary>
    public static void Play(string level)
    {
        // The handler stays registered, so later Application.LoadLevel calls within the same test
        // are built too, which LobbyTests.Reload depends on.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        Application.LoadLevel(level);
        Host.Frame();
    }

    public static void Build(string level)
    {
        // A level name not listed here builds nothing.
        if (level == "Login") Wire(Add<Login>("Login"));
        else if (level == "Loading") Wire(Add<Loading>("Loading"));
        else if (level == "Lobby") Lobby();
        else if (level == "Game" || level == "Arena") Game(level == "Arena");
    }

    /// <summary>
    /// Each slot gets an icon Image and a count Text and is added to Slots in order, so its index
    /// is the slot number tests use; slot 14 is the last of the default 15.
    /// </summary>
    public static InventoryController Inventory(int slots = 15)
    {
        InventoryController inv = Add<InventoryController>("Inventory", null, "Inventory");
        inv.dragIcon = Add<Image>("dragIcon", inv.transform);
        for (int i = 0; i < slots; i++)
        {
            SlotScript slot = Add<SlotScript>("slot" + i, inv.transform);
            slot.icon = Add<Image>("icon", slot.transform);
            slot.count = Add<Text>("count", slot.transform);
            inv.Slots.Add(slot.gameObject);
        }
        return inv;
    }

    public static Lobby Lobby()
    {
        // The ItemDatabase-tagged object is made before the lobby; PlayerMenu later finds it by
        // that tag.
        Add<ItemDatabase>("Database", null, "ItemDatabase");
        Go("Select", null, "Select");
        Lobby lobby = Add<Lobby>("MainCamera", null, "MainCamera");
        lobby.gameObject.AddComponent<AudioSource>();
        lobby.inventory = Inventory();
        lobby.menuC = Add<AudioController>("menu");
        // Wire leaves its GameObjects inactive, so every view starts hidden, as the first check in
        // Panel needs. The button Images are added afterwards because Wire makes plain objects.
        Wire(lobby);
        lobby.manButton.AddComponent<Image>();
        lobby.girlButton.AddComponent<Image>();
        // menuC is given the lobby's own audioS slider, so both work on the same control.
        lobby.menuC.audioSlider = lobby.audioS;
        // The inventory Canvas starts disabled, which the inventory panel check expects.
        lobby.inventoryCanvas.enabled = false;
        ServerSlot slot = Wire(Add<ServerSlot>("ServerSlot"));
        // The server slot is registered as a resource so ServerList can make copies of it.
        Resources.Register("ServerSlot", slot.gameObject);
        Wire(lobby.gameObject.AddComponent<ServerList>()).serverSlot = slot.gameObject;
        AdvertiseService ads = Add<AdvertiseService>("Ads");
        ads.lobby = lobby;
        ads.inventory = lobby.inventory;
        // PlayerMenu is wired with active objects and 8 entries per array, the same count as
        // playAmoId. Each amo slot gets a frame and a hidden icon, and all body pieces start
        // hidden.
        PlayerMenu menu = Wire(Add<PlayerMenu>("PlayerMenu"), true, 8);
        menu.data = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();
        menu.playAmoId = new int[] { 8, 11, 13, 15, 23, 24, 25, 26 };
        foreach (GameObject slotObject in menu.playerAmoSlots) { Go("frame", slotObject.transform); Add<Image>("icon", slotObject.transform).enabled = false; }
        foreach (GameObject piece in menu.playerAmoPhysic) piece.SetActive(false);
        foreach (GameObject piece in menu.playerAmoPhysicGirl) piece.SetActive(false);
        return lobby;
    }

    /// <summary>Equipment slot kinds, by index: 2 buildings, 3 weapon, 7 arrows.</summary>
    public static readonly Item.ItemType[] AmoTypes =
    {
        Item.ItemType.Head, Item.ItemType.Chest, Item.ItemType.OffHand, Item.ItemType.Weapon,
        Item.ItemType.Legs, Item.ItemType.Boots, Item.ItemType.Gloves, Item.ItemType.Amo
    };

    public static Game Game(bool arena)
    {
        // The manager object carries the ItemDatabase tag and component, plus PhotonView,
        // building, craft and, in the arena only, the timer. Tests reach that timer with
        // GetComponent on Game.
        Game game = Add<Game>("Manager", null, "ItemDatabase");
        game.gameObject.AddComponent<ItemDatabase>();
        game.gameObject.AddComponent<PhotonView>();
        game.gameObject.AddComponent<BuildingController>();
        Wire(game.gameObject.AddComponent<CraftController>());
        if (arena) Wire(game.gameObject.AddComponent<LocalInArenaTimer>());
        game.inventory = Inventory();
        Wire(game);
        game.killText.enabled = false;
        PlayerAmoSlot amo = Add<PlayerAmoSlot>("PlayerAmo", null, "PlayerAmo");
        amo.inventory = game.inventory;
        // One PlayerSlot per AmoTypes entry, in order, so amoSlots[3] holds the weapon and
        // amoSlots[7] the arrows.
        foreach (Item.ItemType type in AmoTypes)
        {
            PlayerSlot slot = Add<PlayerSlot>("amo" + type, amo.transform);
            slot.type = type;
            slot.icon = Add<Image>("icon", slot.transform);
            amo.amoSlots.Add(slot);
        }
        MainCanvas canvas = Add<MainCanvas>("MainCanvas");
        canvas.inventory = game.inventory;
        AdvertiseService ads = Add<AdvertiseService>("Ads");
        ads.inventory = game.inventory;
        ads.canvas = canvas;
        // Outside the arena there is no LocalInArenaTimer on the manager for this lookup to find.
        ads.timer = game.GetComponent<LocalInArenaTimer>();
        return game;
    }

    /// <summary>The player prefab, as NetworkPlayer, its cameras and its bodies expect it.</summary>
    public static void PlayerPrefab()
    {
        // Registered under the name Player, which spawning asks for, so each spawned player copies
        // this object.
        Host.Build(() =>
        {
            GameObject root = Go("Player", null, "Player");
            root.AddComponent<PhotonView>();
            root.AddComponent<Rigidbody>();
            root.AddComponent<CapsuleCollider>();
            root.AddComponent<AudioSource>();
            // Listener, movement, camera and culling scripts, spawner and player canvas all start
            // disabled. The spawn test expects the local copy to enable its camera and a remote
            // one only its canvas.
            root.AddComponent<AudioListener>().enabled = false;
            PlayerMoveController move = root.AddComponent<PlayerMoveController>();
            move.enabled = false;
            move.moveSpeed = 5;
            move.jumpVel = 5;
            NetworkPlayer player = root.AddComponent<NetworkPlayer>();
            player.ManModel = Go("ManModel", root.transform);
            player.GirlModel = Go("GirlModel", root.transform, null, false);
            player.ManAnimator = player.ManModel.AddComponent<Animator>();
            player.GirlAnimator = player.GirlModel.AddComponent<Animator>();
            player.Bodys = new[] { player.ManModel, player.GirlModel };
            move.ManBody = player.ManModel;
            move.GirlBody = player.GirlModel;
            // These 12 ids pair by index with the 12 pieces from Pieces; index 9 holds 6, so piece
            // 9 is what weapon 6 shows.
            player.playerAmoId = new int[] { 8, 11, 13, 15, 23, 24, 25, 26, 27, 6, 9, 0 };
            player.playerAmo = Pieces(player.ManModel, "amo", false);
            player.playerGirlAmo = Pieces(player.GirlModel, "amo", false);
            player.ManBody = Pieces(player.ManModel, "body", true);
            player.GirlBody = Pieces(player.GirlModel, "body", true);
            GameObject eyes = Go("Camera", root.transform, "MainCamera");
            Camera camera = eyes.AddComponent<Camera>();
            camera.enabled = false;
            eyes.AddComponent<CameraCulling>().enabled = false;
            eyes.AddComponent<ProtectCameraFromWallClip>().enabled = false;
            player.myCamera = new[] { camera };
            move.ThreePers = camera;
            player.spawner = Go("spawner", root.transform);
            player.spawnTroller = player.spawner.AddComponent<SpawnController>();
            player.spawnTroller.enabled = false;
            player.cameraLook = Add<CameraLookRotation>("hp", root.transform);
            player.cameraLook.hpbar = Add<Image>("bar", player.cameraLook.transform);
            player.playerCan = Add<Canvas>("playerCan", root.transform);
            player.playerCan.enabled = false;
            GameObject clouds = Go("dieClouds");
            clouds.AddComponent<ParticleSystem>();
            clouds.AddComponent<ParticleDestroyer>();
            player.dieClouds = clouds;
            Resources.Register("dieClouds", clouds);
            // Wire runs last, filling only what was not set above, with active objects and five
            // entries per array; buildStoper is then switched off.
            Wire(player, true, 5);
            player.buildStoper.SetActive(false);
            Resources.Register("Player", root);
        });
    }

    static GameObject[] Pieces(GameObject model, string name, bool active)
    {
        // Always 12 pieces, the same length as playerAmoId.
        GameObject[] pieces = new GameObject[12];
        for (int i = 0; i < pieces.Length; i++) pieces[i] = Go(name + i, model.transform, null, active);
        return pieces;
    }

    /// <summary>Starts in a room of its own on the Game (or Arena) level with the player spawned.</summary>
    public static NetworkPlayer InRoom(string level = "Game")
    {
        // The prefab is registered, the client connects, and a room is created, each followed by a
        // frame. Only then is the level loaded, so the local player is spawned into the room and
        // can be found by the name me.
        PlayerPrefab();
        PhotonNetwork.ConnectUsingSettings(global::Login.version);
        Host.Frame();
        PhotonNetwork.CreateRoom("room", new RoomOptions { maxPlayers = 8 }, TypedLobby.Default);
        Host.Frame();
        Play(level);
        Host.Frame();
        return GameObject.Find("me").GetComponent<NetworkPlayer>();
    }
}
