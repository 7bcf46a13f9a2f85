using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GameSparks.Core;
using GameSparks.Platforms;
using GameSparks.RT;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class ComponentTests : HostTest
{
    /// <summary>Lobby preview: saved equipment on the chosen model and slots, Update/DropAmo, turning.</summary>
    [Theory, InlineData(0), InlineData(1)]
    public void LobbyPreviewShowsEquipment(int girl)
    {
        ZPlayerPrefs.SetInt("FirstRun", 0);
        ZPlayerPrefs.SetInt("Girl", girl);
        // Slots 0 and 1 get item ids 8 and 24 with value 1. Slot 2 holds 13 with value 0, and the
        // asserts below expect only that slot's icon to be hidden.
        int[] ids = { 8, 24, 13 };
        for (int i = 0; i < 3; i++) { ZPlayerPrefs.SetInt("AmoId_" + i, ids[i]); ZPlayerPrefs.SetInt("AmoValue_" + i, i < 2 ? 1 : 0); }
        Scenes.Play("Lobby");
        Host.Frame();
        PlayerMenu m = UnityEngine.Object.FindObjectOfType<PlayerMenu>();
        GameObject[] own = girl > 0 ? m.playerAmoPhysicGirl : m.playerAmoPhysic, other = girl > 0 ? m.playerAmoPhysic : m.playerAmoPhysicGirl;
        Func<int, Image> icon = i => m.playerAmoSlots[i].transform.GetChild(1).GetComponent<Image>();
        // Of the eight pieces on the chosen model, only indices 0 and 5 are expected to start
        // active, one for each equipped id. The other model is expected to show none.
        Assert.Equal(new[] { true, false, false, false, false, true, false, false }, own.Select(p => p.activeSelf));
        Assert.DoesNotContain(other, p => p.activeSelf);
        Assert.True(icon(1).enabled);
        Assert.Equal("iron armor", icon(1).sprite.name);
        Assert.False(icon(2).enabled);
        // UpdateAmo(13) is expected to switch on piece 2, and DropAmo(8) to switch off piece 0.
        m.UpdateAmo(13);
        m.DropAmo(8);
        Assert.True(own[2].activeSelf);
        Assert.False(own[0].activeSelf);
        // Full right input for one simulated second is expected to leave the model's yaw at 350
        // degrees, compared to whole degrees.
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Run(1f);
        Assert.Equal(350f, m.transform.eulerAngles.y, 0);
    }

    /// <summary>Effects: bonfire after 90 s, finished particles, Destroyer.Destr, hp bar yaw and fill.</summary>
    [Fact]
    public void EffectsRemoveThemselvesAndHpBarFollows()
    {
        GameObject fire = Scenes.Add<BonfireController>("fire").gameObject;
        GameObject fx = Scenes.Add<ParticleSystem>("fx").gameObject;
        fx.AddComponent<ParticleDestroyer>();
        Destroyer d = Scenes.Add<Destroyer>("d");
        GameObject dg = d.gameObject;
        GameObject me = Scenes.Go("me");
        CameraLookRotation look = Scenes.Add<CameraLookRotation>("hp", me.transform);
        look.hpbar = Scenes.Add<Image>("bar", look.transform);
        // At 0.9 s both the particle object and the Destroyer's object still exist. After the next
        // 0.3 s run (1.2 s in all) both are expected to be gone, the latter because of Destr.
        Host.Run(0.9f);
        Assert.True(fx != null && dg != null);
        d.Destr();
        // UpdateHpBar(40) is expected to give fillAmount 0.4. The parent's rotation of pitch 30,
        // yaw 200 and roll 10 should reach the bar as yaw only.
        look.UpdateHpBar(40);
        me.transform.rotation = Quaternion.Euler(30, 200, 10);
        Host.Run(0.3f);
        Assert.True(fx == null && dg == null && fire != null);
        Assert.Equal(0.4f, look.hpbar.fillAmount, 3);
        Assert.Equal(200f, look.transform.eulerAngles.y, 2);
        Assert.Equal(0f, look.transform.eulerAngles.x + look.transform.eulerAngles.z, 2);
        // Elapsed time is now 0.9 + 0.3 + 88.5 = 89.7 s, still short of the bonfire's 90 s. One
        // more second (90.7 s) is expected to remove it.
        Host.Run(88.5f, 0.5f);
        Assert.True(fire != null);
        Host.Run(1f, 0.5f);
        Assert.True(fire == null);
    }

    /// <summary>Banners: a run points gBanner at a local server; download (blank and plain lines skipped), cache, show, links, no-URL warning, no banner for a failed image.</summary>
    [Fact]
    public void BannerDownloadsCachesShowsAndOpensLinks()
    {
        int port;
        // Binding to port 0 lets the OS pick a free loopback port. The probe is stopped at once so
        // that the HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start(); port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
        string root = "http://127.0.0.1:" + port + "/";
        // The image body the test expects to load at width 40 with an aspect ratio of 2.
        byte[] png = new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13 }.Concat(Encoding.ASCII.GetBytes("IHDR"))
            .Concat(new byte[] { 0, 0, 0, 40, 0, 0, 0, 20, 8, 6, 0, 0, 0 }).ToArray();
        // Only the second override line carries the value of Application.bundleIdentifier. The
        // listing holds an image line with its link, a blank line, a line with no separator, and a
        // braced line of social links.
        var files = new Dictionary<string, byte[]>
        {
            ["/override_default.txt"] = Encoding.UTF8.GetBytes("com.other.game;x\ncom.example.game;Acme\n"),
            ["/acme_default.txt"] = Encoding.UTF8.GetBytes(root + "b.png;http://ad/one\n\nplain\n{vk: http://vk/x; fb:http://fb/y; bad:z}\n"),
            ["/b.png"] = png,
        };
        HttpListener server = new HttpListener();
        server.Prefixes.Add(root);
        server.Start();
        // The server answers at most 20 requests. Paths missing from files get a 404 with an empty
        // body, which is how removing /b.png later makes the image fetch fail.
        Task.Run(() =>
        {
            for (int n = 0; n < 20 && server.IsListening; n++)
            {
                HttpListenerContext c = server.GetContext();
                byte[] body;
                c.Response.StatusCode = files.TryGetValue(c.Request.Url.AbsolutePath, out body) ? 200 : 404;
                c.Response.OutputStream.Write(body ?? new byte[0]);
                c.Response.Close();
            }
        });
        // Deleting the cache first makes the first banner download rather than read a file left by
        // an earlier run. The second banner later loads this same file.
        string cache = Application.temporaryCachePath + "/server_data_cache.xml";
        File.Delete(cache);
        try
        {
            // Each banner sits under a disabled Canvas, and that Canvas becoming enabled is the
            // sign that the banner is shown.
            Func<gBanner> make = () =>
            {
                Canvas canvas = Scenes.Add<Canvas>("canvas");
                canvas.enabled = false;
                gBanner b = Scenes.Add<gBanner>("banner", canvas.transform);
                b.bannerServerURL = root;
                b.uiBannerImg = Scenes.Add<Image>("img", b.transform);
                b.uiBannerImg.gameObject.AddComponent<AspectRatioFitter>();
                return b;
            };
            // Runs frames until the banner is shown or 10 s pass. It sleeps 5 ms of real time per
            // check so that the server task can answer.
            Func<gBanner, bool> shown = b => Host.RunUntil(() => { Thread.Sleep(5); return b.GetComponentInParent<Canvas>().enabled; }, 10f);
            gBanner a = make();
            a.downloadOnStart = a.showOnStart = a.cacheOnDownloaded = true;
            Assert.True(shown(a));
            Assert.Equal(40, a.uiBannerImg.sprite.texture.width);
            Assert.Equal(2f, a.uiBannerImg.GetComponent<AspectRatioFitter>().aspectRatio);
            // Clicking the banner is expected to open the image line's link and hide the canvas.
            // GoMoreApps then leaves LastUrl at the Facebook link.
            a.BtnBanner();
            Assert.Equal("http://ad/one", Host.LastUrl);
            Assert.False(a.GetComponentInParent<Canvas>().enabled);
            a.GoFacebook();
            Assert.Equal("http://fb/y", Host.LastUrl);
            a.GoMoreApps();
            Assert.Equal("http://fb/y", Host.LastUrl);

            // Banner e has no start-up flags, so ShowBanner has nothing to show until
            // LoadFromCache reads what banner a cached.
            gBanner e = make();
            Host.Frame();
            e.ShowBanner();
            Assert.False(shown(e));
            e.LoadFromCache(cache);
            e.GoVk();
            Assert.Equal("http://vk/x", Host.LastUrl);
            e.ShowBanner();
            Assert.True(shown(e));
            e.BtnBanner();
            // With the image gone from the server, ShowBanner is expected to show nothing.
            files.Remove("/b.png");
            e.ShowBanner();
            Assert.False(shown(e));
        }
        finally { server.Stop(); server.Close(); }
    }

    /// <summary>GameSparks: platform timer, HMAC, socket; preview label; RTData vectors, missing z/w read null.</summary>
    [Fact]
    public void GameSparksPlatformPreviewAndRtVectors()
    {
        // PreviewBuild is static, so it is set back to false before the vector checks.
        GameSparksSettings.PreviewBuild = true;
        GameObject go = Scenes.Add<GameSparksUnity>("gs").gameObject;
        Host.Frame();
        // The label is expected while PreviewBuild is set, and expected to be gone one frame after
        // it is cleared.
        Assert.Contains("GameSparks Preview mode", GUILayout.labels);
        PlatformBase p = go.GetComponent<DefaultPlatform>();
        Assert.IsType<GameSparksTimer>(p.GetTimer());
        // The reference value is the HMAC-SHA256 of the UTF-8 message keyed by the UTF-8 key,
        // base64 encoded.
        string mac = Convert.ToBase64String(new HMACSHA256(Encoding.UTF8.GetBytes("key")).ComputeHash(Encoding.UTF8.GetBytes("msg")));
        Assert.Equal(mac, p.MakeHmac("msg", "key"));
        Assert.IsType<GameSparksWebSocket>(p.GetSocket("ws://gs/x", null, null, null, null));
        GameSparksSettings.PreviewBuild = false;
        Host.Frame();
        Assert.Empty(GUILayout.labels);

        RTData d = new RTData().SetVector2(1, new Vector2(1, 2)).SetVector3(2, new Vector3(1, 2, 3)).SetVector4(3, new Vector4(1, 2, 3, 4));
        Assert.Equal(new Vector2(1, 2), d.GetVector2(1));
        Assert.Equal(new Vector3(1, 2, 3), d.GetVector3(2));
        Assert.Equal(new Vector4(1, 2, 3, 4), d.GetVector4(3));
        // Reading a wider vector than was stored, or an index never set, is expected to give null:
        // slot 1 lacks z, slot 2 lacks w, and slot 9 is empty.
        Assert.Null(d.GetVector3(1));
        Assert.Null(d.GetVector4(2));
        Assert.Null(d.GetVector2(9));
    }

    /// <summary>Localization: LocalizedText shows its key, follows ChangeLanguage, unsubscribes when destroyed.</summary>
    [Fact]
    public void LocalizedTextFollowsLanguage()
    {
        // The language folder is static. It is pointed at a temp folder holding English and
        // Russian files and put back in finally.
        string old = LanguageManager.LanguageFolder, dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "Language.en.txt"), "title=Hello\n");
        File.WriteAllText(Path.Combine(dir, "Language.ru.txt"), "title=Привет\n");
        LanguageManager.LanguageFolder = dir;
        try
        {
            LocalizedText t = Scenes.Add<LocalizedText>("label");
            t.localizedKey = "title";
            Text text = t.GetComponent<Text>();
            // The first frame shows the English text. ChangeLanguage then updates the label at
            // once, without a frame.
            Host.Frame();
            Assert.Equal("Hello", text.text);
            LanguageManager.Instance.ChangeLanguage("ru");
            Assert.Equal("Привет", text.text);
            UnityEngine.Object.Destroy(t.gameObject);
            // Destroy takes effect at the end of the frame, so this frame is needed before the
            // handler is expected to be gone. The held Text reference still reads the last value.
            Host.Frame();
            LanguageManager.Instance.ChangeLanguage("en");
            Assert.Equal("Привет", text.text);
        }
        finally { LanguageManager.LanguageFolder = old; Directory.Delete(dir, true); }
    }
}
