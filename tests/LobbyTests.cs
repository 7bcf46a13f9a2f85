/*
 * Drives the lobby through its button handlers and asserts what follows: active objects, button
 * sprites, PlayerPrefs, quality level, listener volume, the last opened URL and the ads shown.
 * Each test builds the level either with Scenes.Play or by hooking SceneManager.sceneLoaded itself
 * before loading. It then advances the host with Host.Frame or Host.RunUntil. Anything a later
 * start must see is carried only through PlayerPrefs, so what a test writes before Reload is
 * exactly what the next Lobby instance starts from.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LobbyTests : HostTest
{
    /// <summary>
    /// Play hooks the level builder before loading. Reload adds no handler of its own, so it works
    /// only after an earlier Play in the same test left that handler registered. It steps one frame
    /// before looking up the new Lobby.
    /// </summary>
    static Lobby Play() { Scenes.Play("Lobby"); return Object.FindObjectOfType<Lobby>(); }
    static Lobby Reload() { Application.LoadLevel("Lobby"); Host.Frame(); return Object.FindObjectOfType<Lobby>(); }
    /// <summary>
    /// Name of the sprite on the button's Image, used to tell a gender button's active art from its
    /// plain art.
    /// </summary>
    static string Sprite(GameObject button) { return button.GetComponent<Image>().sprite.name; }

    /// <summary>
    /// Both models, the matching inventory icon (index 1 for girl, 0 for man) and the stored Girl
    /// pref (1 or 0) must all agree with the expected gender.
    /// </summary>
    static void Gender(Lobby l, bool girl)
    {
        Assert.Equal(girl, l.girlModel.activeSelf);
        Assert.Equal(!girl, l.manModel.activeSelf);
        Assert.Equal(girl, l.InventoryIcons[1].activeSelf);
        Assert.Equal(!girl, l.InventoryIcons[0].activeSelf);
        Assert.Equal(girl ? 1 : 0, PlayerPrefs.GetInt("Girl"));
    }

    /// <summary>
    /// The first check requires the panel to start hidden, so each call also proves that no earlier
    /// step left this panel open.
    /// </summary>
    static void Panel(Action open, Action close, Func<bool> shown)
    {
        Assert.False(shown());
        open();
        Assert.True(shown());
        close();
        Assert.False(shown());
    }

    // Creation on first start, save, gender, restore on later starts, rate prompt once, clearing.
    [Fact]
    public void CharacterIsCreatedRestoredAndCleared()
    {
        // With empty prefs the login level is expected to move on to Lobby within 5 seconds,
        // showing character creation rather than the nickname field.
        Scenes.Play("Login");
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Lobby", 5f));
        Lobby l = Object.FindObjectOfType<Lobby>();
        Assert.True(l.CreateCharacterField.activeSelf);
        Assert.False(l.nicknameField.activeSelf);
        l.OnChangeGirl();
        Gender(l, true);
        Assert.Equal("b_female-active", Sprite(l.girlButton));
        Assert.Equal("b_male", Sprite(l.manButton));
        l.changeNameText.text = "Bob";
        // Saving stores Nick and sets FirstRun to 0. FirstRun is read with a default of 1, so a
        // key that was never written fails this check.
        l.OnSaveNick();
        Assert.Equal("Bob", PlayerPrefs.GetString("Nick"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstRun", 1));
        Assert.True(l.settingsView.activeSelf && l.nicknameField.activeSelf && !l.CreateCharacterField.activeSelf);
        // After a reload the stored nick and gender are applied, creation is skipped, and FirstRun
        // of 0 makes the rate view show.
        l = Reload();
        Assert.Equal("Bob", l.nickname.text);
        Assert.False(l.CreateCharacterField.activeSelf);
        Gender(l, true);
        Assert.True(l.rateView.activeSelf);
        l.OnChangeDude();
        Gender(l, false);
        Assert.Equal("b_male_active", Sprite(l.manButton));
        Assert.Equal("b_female", Sprite(l.girlButton));
        // On this second restore the rate view stays hidden although FirstRun is still 0, and the
        // man choice made by OnChangeDude is what gets restored.
        l = Reload();
        Assert.False(l.rateView.activeSelf);
        Gender(l, false);
        // Clearing passes through the Loading level before Lobby, with 5 seconds allowed for each
        // step. The new lobby must offer creation again and hold no Nick key.
        l.ClearCharacter();
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Loading", 5f));
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Lobby", 5f));
        Assert.True(Object.FindObjectOfType<Lobby>().CreateCharacterField.activeSelf);
        Assert.False(PlayerPrefs.HasKey("Nick"));
    }

    // Save and Create are enabled only for names of 1 to 10 characters.
    [Theory, InlineData("", false), InlineData("abcdefghij", true), InlineData("abcdefghijk", false)]
    public void SaveAndCreateNeedOneToTenCharacters(string name, bool ok)
    {
        Lobby l = Play();
        l.OnOpenCreateField();
        // Each field is first cleared and a frame stepped, then set to the case's text and stepped
        // again, so the buttons reflect the final text. With 10 characters both buttons are
        // enabled; with 0 or 11 both are disabled.
        foreach (string s in new[] { "", name })
        {
            l.changeNameText.text = l.createRoomName.text = s;
            Host.Frame();
        }
        Assert.Equal(ok, l.saveNickBtn.interactable);
        Assert.Equal(ok, l.createButton.interactable);
    }

    // Default and stored quality, live volume while open, values kept on close.
    [Fact]
    public void SettingsApplyLiveVolumeAndAreKept()
    {
        Lobby l = Play();
        // With no VideoQ stored, the lobby is expected to apply quality level 2 on start.
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        l.OnOpenSettings();
        // While settings are open, the audio slider reaches AudioListener.volume within one frame.
        l.audioS.value = 0.3f;
        Host.Frame();
        Assert.Equal(0.3f, AudioListener.volume);
        l.videoS.value = 1;
        l.sens.value = 0.8f;
        // Closing applies the video slider as the quality level and stores VideoQ, Sens and Audio.
        l.OnCloseSettings();
        Assert.False(l.settingsView.activeSelf);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { 1, 0.8f, 0.3f }, new[] { PlayerPrefs.GetInt("VideoQ"), PlayerPrefs.GetFloat("Sens"), PlayerPrefs.GetFloat("Audio") });
        // Once settings are closed, moving the slider no longer changes the volume, which stays at
        // 0.3.
        l.audioS.value = 0;
        Host.Frame();
        Assert.Equal(0.3f, AudioListener.volume);
        // Quality is forced to 0 before the reload, which proves that the stored VideoQ of 1 is
        // reapplied on start along with Sens.
        QualitySettings.SetQualityLevel(0);
        l = Reload();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(0.8f, l.sens.value);
    }

    // Rate prompt and links, panels open and close, quit.
    [Fact]
    public void PanelsAndLinks()
    {
        // FirstRun of 0 is the returning-player state that makes the rate view show on start.
        PlayerPrefs.SetInt("FirstRun", 0);
        Lobby l = Play();
        Assert.True(l.rateView.activeSelf);
        l.OnRateUs();
        Assert.False(l.rateView.activeSelf);
        // Host.LastUrl keeps only the latest URL, so each link is checked straight after its
        // button. OnProVersionButton is expected to open the same page as rating.
        Assert.Equal("market://details?id=com.example.game", Host.LastUrl);
        l.OnVKButton();
        Assert.Equal("http://vk.example/game", Host.LastUrl);
        l.OnFaceBButton();
        Assert.Equal("https://facebook.example/game", Host.LastUrl);
        l.OnProVersionButton();
        Assert.Equal("market://details?id=com.example.game", Host.LastUrl);
        Panel(l.OnQuitButton, l.OnCancelQuit, () => l.quitLayer.activeSelf);
        // The inventory is judged by its Canvas enabled flag rather than by an active GameObject.
        Panel(l.OnOpenInventory, l.OnCloseInventory, () => l.inventoryCanvas.enabled);
        Panel(l.OnOpenRewardView, l.OnCloseRewarView, () => l.rewardView.activeSelf);
        Panel(l.OnOpenSearchField, l.OnCloseSearchField, () => l.searchField.activeSelf);
        Panel(l.OnOpenCreateField, l.OnCloseCreateField, () => l.createField.activeSelf);
        // Quitting takes two steps: OnQuitButton only shows quitLayer, and the quit is requested
        // only by OnEnterQuit.
        Assert.False(Host.QuitRequested);
        l.OnEnterQuit();
        Assert.True(Host.QuitRequested);
    }

    // Interstitial on start with FiveSec and on quit, never in the paid version.
    [Theory, InlineData(0, false), InlineData(1, false), InlineData(1, true)]
    public void InterstitialsSkipThePaidVersion(int fiveSec, bool paid)
    {
        PlayerPrefs.SetInt("FiveSec", fiveSec);
        // No Scenes.Play here, so this handler builds the lobby itself through Scenes.Lobby and
        // sets paidVersion on its inventory before the first frame runs.
        SceneManager.sceneLoaded += (s, m) => Scenes.Lobby().inventory.paidVersion = paid;
        Application.LoadLevel("Lobby");
        Host.Frame();
        // Expected start interstitials are FiveSec (0 or 1), or none when paid. For example,
        // fiveSec 1 unpaid shows one on start, quitting adds another, and shown holds two "video"
        // entries; paid shows none at either point.
        int n = paid ? 0 : fiveSec;
        Assert.Equal(n, Advertisement.shown.Count);
        Lobby l = Object.FindObjectOfType<Lobby>();
        l.OnQuitButton();
        Assert.True(l.quitLayer.activeSelf);
        Assert.Equal(Enumerable.Repeat("video", paid ? 0 : n + 1), Advertisement.shown);
    }

    // Lobby.ShowAd and the bag and five-resources rewards pay once per finished video only;
    // a skipped or failed one leaves nothing waiting.
    [Theory, InlineData(ShowResult.Finished), InlineData(ShowResult.Skipped), InlineData(ShowResult.Failed)]
    public void LobbyVideosPayOnlyWhenFinished(ShowResult result)
    {
        Lobby l = Play();
        InventoryController inv = l.inventory;
        // f is what each reward should pay: 5 when the video finishes, 0 when it is skipped or
        // fails.
        int f = result == ShowResult.Finished ? 5 : 0;
        Advertisement.nextResult = result;
        l.OnOpenRewardView();
        // A finished video closes the reward view, adds 5 each of items 1, 2 and 3, and slot 2's
        // count text reads 5. Otherwise the view stays open, the counts stay 0 and the text stays
        // empty.
        l.ShowAd();
        Assert.Equal(f == 0, l.rewardView.activeSelf);
        Assert.Equal(new[] { f, f, f }, new[] { Scenes.Count(inv, 1), Scenes.Count(inv, 2), Scenes.Count(inv, 3) });
        Assert.Equal(f > 0 ? "5" : "", inv.Slots[2].GetComponent<SlotScript>().count.text);
        // The bag reward shows when the bag is opened: slot 14 becomes active only if the video
        // finished.
        inv.OnOpenBag();
        Assert.Equal(f > 0, inv.Slots[14].activeSelf);
        // Two Show calls with FiveRes set add item 1 just once (f + 5), and slot 14 keeps its
        // earlier state, so the first video left no second reward waiting.
        Advertisement.nextResult = ShowResult.Finished;
        AdvertiseService.FiveRes = true;
        AdvertiseService.Show();
        AdvertiseService.Show();
        Assert.Equal(f + 5, Scenes.Count(inv, 1));
        Assert.Equal(f > 0, inv.Slots[14].activeSelf);
    }

    // Rewards pressed with no video ready are dropped: a later finished video in the lobby
    // pays no bag and no double experience, and nothing throws.
    [Fact]
    public void RewardsPressedWithNoVideoReadyPayNothingLater()
    {
        Scenes.InRoom("Arena");
        // With no video ready, pressing double experience in the arena must drop the request. The
        // test then reloads the lobby while that request could still be waiting.
        Advertisement.ready = false;
        Object.FindObjectOfType<LocalInArenaTimer>().OnDoubleExpButton();
        Lobby l = Reload();
        l.inventory.OnOpenBag();
        // A video that becomes ready and finishes later must not open the extra bag slot.
        Advertisement.ready = true;
        AdvertiseService.Show();
        Assert.False(l.inventory.Slots[14].activeSelf);
    }

    // Outside the lobby, five resources go to the game inventory and the arena pays double experience once.
    [Fact]
    public void ArenaVideosPayFiveResourcesAndDoubleExp()
    {
        Scenes.InRoom("Arena");
        MainCanvas canvas = Object.FindObjectOfType<MainCanvas>();
        LocalInArenaTimer timer = Object.FindObjectOfType<LocalInArenaTimer>();
        float e = PlayerPrefs.GetFloat("Exp");
        // In the arena, MainCanvas pays five of item 3 into the game inventory.
        canvas.OnFiveResButton();
        Assert.Equal(5, Scenes.Count(canvas.inventory, 3));
        // Exp is set to e + 10 and the button doubles the 10 gained, giving e + 20. A later Show
        // with Exp at e + 30 leaves it unchanged and adds no resources, so each reward pays
        // exactly once.
        PlayerPrefs.SetFloat("Exp", e + 10);
        timer.OnDoubleExpButton();
        Assert.Equal(e + 20, PlayerPrefs.GetFloat("Exp"));
        PlayerPrefs.SetFloat("Exp", e + 30);
        AdvertiseService.Show();
        Assert.Equal(e + 30, PlayerPrefs.GetFloat("Exp"));
        Assert.Equal(5, Scenes.Count(canvas.inventory, 3));
    }
}
