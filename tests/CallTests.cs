using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game run in this process (as example/Program.cs runs it, debug build), logged in, against the server stand-in.
// Its state is static, so every test that uses it is in this one collection, one at a time.
public sealed class GameFixture : IDisposable
{
    /// <summary>
    /// Started before the game, because its Url goes into API_SERVER_URL ahead of the first scene.
    /// </summary>
    readonly Server server = new Server();
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Collects everything the game prints for the whole run. Run slices it by position rather than
    /// clearing it, so the login lines stay available.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    public GameFixture()
    {
        // Both variables are set before Player.Start, so the scenes that run at start see this
        // server and a new, empty data folder.
        Environment.SetEnvironmentVariable("API_SERVER_URL", server.Url);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Host.NewData());
        // Restored in Dispose, so output after the collection ends goes back to the real console.
        Console.SetOut(printed);
        Debug.isDebugBuild = true;
        // Both scenes get the same initializer, so either one can be loaded first or again and
        // still build the game.
        Action scene = () => new GameObject("Initializer").AddComponent<Initializer>();
        Player.Start(new Dictionary<string, Action> { { "BootScene", scene }, { "MainScene", scene } }, "BootScene");
        // Lets the boot scene run for a second before the login callback is registered.
        Player.Run(1);
        bool loggedIn = false;
        UserId.AfterLogin(() => loggedIn = true);
        Player.Run(0.5f);
        // The message carries everything printed so far, to show where the login stopped.
        if (!loggedIn) throw new Exception("no login: " + printed);
    }

    // act を呼んでから seconds 秒進め、その間に出た行を返す
    public string Run(Action act, float seconds = 0.2f)
    {
        // Only text appended after this mark is returned. For example, 500 characters before and
        // 620 after returns the 120 from index 500.
        int mark = printed.GetStringBuilder().Length;
        act();
        Player.Run(seconds);
        return printed.GetStringBuilder().ToString(mark, printed.GetStringBuilder().Length - mark);
    }

    public static List<GameObject> Layouts()
    {
        // UnityEngine.Object overloads ==, so this also drops children already destroyed but still
        // listed under the root.
        return L3_LayoutRoot.layoutRootObject.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g != null).ToList();
    }

    // サーバーエラーのポップアップを閉じておく
    public void HideServerError()
    {
        // A sixtieth of a second is enough for the hide to take effect before the caller checks
        // the layouts.
        Run(Popup_ServerError.Hide, 1f / 60);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        server.Dispose();
    }
}

/// <summary>
/// The game's state is static, so tests in this collection must never run side by side.
/// </summary>
[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

[Collection("Game")]
public class CallTests
{
    readonly GameFixture game;

    public CallTests(GameFixture game)
    {
        this.game = game;
    }

    static List<Dictionary<string, object>> RetryList()
    {
        // Anything in the key that doesn't deserialize to a list counts as an empty retry list.
        var list = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("L2_UpStoneRetryList")) as List<object>;
        return list == null ? new List<Dictionary<string, object>>() : list.Cast<Dictionary<string, object>>().ToList();
    }

    // a purchase that succeeds goes to the server (payAndroid), which refuses it; it waits in the retry list
    [Fact]
    public void PaidPurchaseRefusedByServerWaitsInRetryList()
    {
        // Cleared first, so the Assert.Single below counts only this purchase.
        PlayerPrefs.SetString("L2_UpStoneRetryList", string.Empty);
        bool succeeded = false, failed = false;
        // Reset in finally, so a throwing Run can't leave purchases succeeding for later tests.
        IAP.testPurchaseSucceeds = true;
        string printed;
        try
        {
            printed = game.Run(() => GentlmanStone.BuyStone(120, () => succeeded = true, () => failed = true));
        }
        finally
        {
            IAP.testPurchaseSucceeds = false;
        }
        Assert.Contains("[Billing] purchase all_hint: succeeded (test)", printed);
        Assert.Contains("nyan::課金によるポイントアップ失敗", printed);
        Assert.DoesNotContain("通信に失敗しました", printed); // サーバーは答えて断った
        // Neither callback runs: the purchase is parked in the retry list, not finished or failed.
        Assert.False(succeeded);
        Assert.False(failed);
        var kept = Assert.Single(RetryList());
        var json = (string)kept["originalJson"];
        Assert.Equal("all_hint", ((Dictionary<string, object>)MiniJSON.Json.Deserialize(json))["productId"]);
        // The kept signature is the base64 SHA-256 of the UTF-8 originalJson, so the two must stay
        // paired.
        Assert.Equal(Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json))), kept["signature"]);
        Assert.Contains(GameFixture.Layouts(), g => g.name == "Popup_ServerError(Clone)");
        // The popup and the retry list are cleared so the next test starts from neither.
        game.HideServerError();
        PlayerPrefs.SetString("L2_UpStoneRetryList", string.Empty);
    }

    // resuming after more than 30 minutes goes back to the title; after less, server time is fetched again
    [Fact]
    public void ResumeAfterHalfAnHourGoesToTitleElseRefetchesServerTime()
    {
        // A leftover popup would otherwise be counted in before.
        game.HideServerError();
        var before = GameFixture.Layouts();
        game.Run(() =>
        {
            Player.Pause(true);
            // 1801 seconds is 30 × 60 + 1, one second past the half hour.
            ServerTime.SetTime(ServerTime.GetUnixTime() + 1801); // 休止中に31分たった
            Player.Pause(false);
        }, 1f / 60);
        // Every layout from before the pause has been destroyed.
        Assert.All(before, g => Assert.True(g == null));
        Assert.Single(GameFixture.Layouts(), g => g.name == "Layout_Title(Clone)");

        before = GameFixture.Layouts();
        game.Run(() =>
        {
            Player.Pause(true);
            // 1790 is ten seconds under the half hour, so the layouts stay and only the time is
            // fetched again.
            ServerTime.SetTime(ServerTime.GetUnixTime() + 1790);
            Player.Pause(false);
        });
        Assert.All(before, g => Assert.True(g != null));
        // The refetch undoes the jump: the clock is back within 2 seconds of now.
        Assert.InRange(ServerTime.GetUnixTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
    }

    // ErrorLog.SendErrorLog and ServerTime.RegetServerTime reach the server
    [Fact]
    public void ErrorLogAndServerTimeReachTheServer()
    {
        string printed = game.Run(() => ErrorLog.SendErrorLog("test", "value1"));
        Assert.Contains("[Log] エラーログの送信成功", printed);
        // A value with quotes and a backslash must reach the server as well as a plain one.
        printed = game.Run(() => ErrorLog.SendErrorLog("test", "a \"quoted\" C:\\path"));
        Assert.Contains("[Log] エラーログの送信成功", printed);

        // The clock is set far off, so the check below proves a refetch happened.
        ServerTime.SetTime(1000);
        bool succeeded = false;
        game.Run(() => ServerTime.RegetServerTime(() => succeeded = true, () => { }));
        Assert.True(succeeded);
        Assert.True(ServerTime.IsSynced);
        Assert.InRange(ServerTime.GetUnixTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);

        // a time that isn't a number calls only the error action
        string url = API.serverURL;
        int calls = 0, errors = 0;
        using (var bad = new MalformedServer())
        {
            API.serverURL = bad.Url;
            game.Run(() => ServerTime.RegetServerTime(() => calls++, () => errors++));
            API.serverURL = url;
        }
        // The success action is never called; the error action is called exactly once.
        Assert.Equal((0, 1), (calls, errors));
    }

    // all hints bought on the hint screen after the list was left: the list's update passes, the more-hint coin goes
    [Fact]
    public void AllHintsBoughtUpdateTheScreenShownAfterTheOtherWasLeft()
    {
        game.HideServerError();
        Layout_HintList.sendNumber = 1;
        // Each change gets 2 seconds so the layout is fully replaced before the next step.
        game.Run(() => L3_LayoutController.ChangeLayout("Layout_HintList"), 2);
        game.Run(() => L3_LayoutController.ChangeLayout("Layout_Hint"), 2);
        var coin = GameFixture.Layouts().Single(g => g.name == "Layout_Hint(Clone)").transform.Find("Hint_MoreCoin").gameObject;
        Assert.True(coin.activeSelf);
        Action bought = () => { Layout_HintList.HintListUpdate(); Layout_Hint.HintUpdate(); }; // Popup_AllHintOpen の購入成功時
        // With 0 seconds, the change must already show without any time passing.
        game.Run(bought, 0);
        Assert.False(coin.activeSelf);

        // and on the list after the hint screen was left, the list's coins go
        game.Run(() => L3_LayoutController.ChangeLayout("Layout_HintList"), 2);
        var coins = GameFixture.Layouts().Single(g => g.name == "Layout_HintList(Clone)").transform.Find("ListParent").Cast<Transform>().Select(t => t.Find("ListCoin").gameObject).ToList();
        // Six coins, one for each hint on the first page.
        Assert.Equal(6, coins.Count(c => c.activeSelf));
        game.Run(bought, 0);
        Assert.Equal(0, coins.Count(c => c.activeSelf));
    }

    // GentlmanStone.DownLoadDiaCount takes stoneCount from the server; API.RetryAPIRequest repeats that request
    [Fact]
    public void DiaCountFromServerAndRetryRepeatsTheLastRequest()
    {
        int calls = 0;
        // -1 can't come from the server, so reading 0 proves the value was written.
        GentlmanStone.stoneCount = -1;
        game.Run(() => GentlmanStone.DownLoadDiaCount(() => calls++, () => { }));
        Assert.Equal(0, GentlmanStone.stoneCount);
        Assert.Equal(1, calls);

        GentlmanStone.stoneCount = -1;
        // The retry repeats getDiaCount together with its success action, so calls goes from 1 to
        // 2.
        string printed = game.Run(API.RetryAPIRequest);
        Assert.Contains("[Log] リトライ apiMode:getDiaCount", printed);
        Assert.Equal(0, GentlmanStone.stoneCount);
        Assert.Equal(2, calls);
    }

    // RetryConsumeAndPointUp sends the kept purchases again; refused, they are kept again. An empty list succeeds at once.
    [Fact]
    public void RetryConsumeAndPointUpSendsTheKeptList()
    {
        // One kept purchase; refused again, it stays with the same signature.
        PlayerPrefs.SetString("L2_UpStoneRetryList", "[{\"signature\":\"sig1\",\"originalJson\":\"{}\",\"receipt\":\"\"}]");
        bool succeeded = false;
        string printed = game.Run(() => GentlmanStone.RetryConsumeAndPointUp(() => succeeded = true));
        Assert.Contains("リトライUpStoneの対象件数：1", printed);
        Assert.Contains("リトライUpStoneによるポイントアップ失敗", printed);
        Assert.False(succeeded);
        Assert.Equal("sig1", Assert.Single(RetryList())["signature"]);
        game.HideServerError();

        PlayerPrefs.SetString("L2_UpStoneRetryList", string.Empty);
        // An empty list calls the success action without any request.
        printed = game.Run(() => GentlmanStone.RetryConsumeAndPointUp(() => succeeded = true));
        Assert.Contains("リトライUpStoneの対象はありません", printed);
        Assert.True(succeeded);
    }

    // a local notification is set through the native plug-in for now + the seconds given
    [Fact]
    public void LocalNotificationIsSetForTheTimeAfter()
    {
        // from and to bracket the call. The printed time has whole seconds only, so the lower
        // bound is one second under from.
        var from = DateTime.UtcNow.AddSeconds(3600);
        string printed = game.Run(() => NotificationController.SetLocalNotificationByAfterTime(3600, 7, "宝石が待っています"), 0);
        var to = DateTime.UtcNow.AddSeconds(3600);
        var match = Regex.Match(printed, @"\[Notification\] (\S+ \S+) UTC #7 宝石が待っています");
        Assert.True(match.Success, printed);
        var at = DateTime.ParseExact(match.Groups[1].Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange(at, from.AddSeconds(-1), to);
    }

    // DummyData's modes have no keys in API: both requests fail at once, with the server error popup
    [Fact]
    public void DummyDataFailsAtOnceWithServerError()
    {
        game.HideServerError();
        // Run with 0 seconds: both failures print before any time passes.
        string printed = game.Run(DummyData.SendDummyData, 0);
        Assert.Equal(2, Regex.Matches(printed, Regex.Escape("[Log] APIエラー")).Count);
        Assert.Contains(GameFixture.Layouts(), g => g.name == "Popup_ServerError(Clone)");
        game.HideServerError();
    }

    // rule: API fails at once for a mode it has no keys for; the popup only for modes not in its no-popup list
    [Fact]
    public void ApiFailsAtOnceForAModeWithoutKeys()
    {
        game.HideServerError();
        int errors = 0;
        // Called outside Run: the error comes back synchronously. saveTotalPlayTime fails without
        // a popup.
        API.APIRequest("saveTotalPlayTime", string.Empty, o => { }, () => errors++);
        Assert.Equal(1, errors);
        Assert.DoesNotContain(GameFixture.Layouts(), g => g.name == "Popup_ServerError(Clone)");
        // A mode not in the no-popup list fails the same way but shows the popup.
        API.APIRequest("noSuchMode", string.Empty, o => { }, () => errors++);
        Assert.Equal(2, errors);
        Assert.Contains(GameFixture.Layouts(), g => g.name == "Popup_ServerError(Clone)");
        game.HideServerError();
    }

    // an asset bundle downloaded from a URL gives its assets, also when downloaded again; rules: an unknown name and a bundle not downloaded give null; an asset in the Resources root loads
    [Fact]
    public void AssetBundleDownloadsAndLoads()
    {
        var zip = new MemoryStream();
        // leaveOpen is true, so zip can still be read after disposing the archive writes its
        // directory.
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            using (var w = new StreamWriter(archive.CreateEntry("Test.prefab").Open())) w.Write("{\"name\":\"Test\"}");
            using (var w = new StreamWriter(archive.CreateEntry("Note.txt").Open())) w.Write("七つの宝石");
        }
        string url;
        using (var http = Host.Serve(ctx =>
        {
            // Only this path is served; missing.bundle gets 404, which makes the second download
            // fail.
            if (ctx.Request.Url.AbsolutePath == "/calltests.bundle") ctx.Response.OutputStream.Write(zip.ToArray());
            else ctx.Response.StatusCode = 404;
        }, out url))
        {
            L3_Asset.AddAssetBundleUrl("calltests", url + "calltests.bundle");
            L3_Asset.AddAssetBundleUrl("calltests_missing", url + "missing.bundle");
            L3_Asset.Add("CallTestsPrefab", L3_Asset.AssetType.AssetBundle, "calltests", "Test");
            L3_Asset.Add("CallTestsNote", L3_Asset.AssetType.AssetBundle, "calltests", "Note");
            L3_Asset.Add("CallTestsMissing", L3_Asset.AssetType.AssetBundle, "calltests_missing", "Test");

            // The assert runs inside Run, so the error the load logs is captured in printed.
            string printed = game.Run(() => Assert.Null(L3_Asset.Load("CallTestsNotAdded", typeof(GameObject))), 0);
            Assert.Contains("[Error] L2.Asset:「CallTestsNotAdded」はAddされていません！", printed);

            int loading = 0, success = 0, error = 0;
            game.Run(() => L3_Asset.DownloadAssetBundle("calltests_missing", () => loading++, () => success++, () => error++));
            // A failed download still calls loading once, and then only the error action.
            Assert.Equal((1, 0, 1), (loading, success, error));
            Assert.False(L3_Asset.IsDownLoaded("calltests_missing"));
            Assert.Null(L3_Asset.LoadPrefab("CallTestsMissing"));

            game.Run(() => L3_Asset.DownloadAssetBundle("calltests", () => loading++, () => success++, () => error++));
            Assert.Equal((2, 1, 1), (loading, success, error));
            Assert.True(L3_Asset.IsDownLoaded("calltests"));
            Assert.Equal("Test", L3_Asset.LoadPrefab("CallTestsPrefab").name);
            Assert.Equal("七つの宝石", ((TextAsset)L3_Asset.Load("CallTestsNote", typeof(TextAsset))).text);

            // downloaded again under the same name (the old bundle goes first)
            game.Run(() => L3_Asset.DownloadAssetBundle("calltests", () => loading++, () => success++, () => error++));
            // The counters add up over all three downloads: (3, 2, 1).
            Assert.Equal((3, 2, 1), (loading, success, error));
            Assert.Equal("Test", L3_Asset.LoadPrefab("CallTestsPrefab").name);
            http.Stop();
        }

        // an asset in the Resources root
        L3_Asset.Add("CallTestsRoot", L3_Asset.AssetType.Resources, "", "L3_Prefab");
        Assert.Equal("L3_Prefab", L3_Asset.LoadPrefab("CallTestsRoot").name);
    }

    // SpriteManager: after SetSprite of another folder, GetSprite finds that folder's sprites
    [Fact]
    public void SpriteManagerGivesTheSpritesOfTheLastFolderSet()
    {
        var manager = new GameObject("CallTestsSprites").AddComponent<SpriteManager>();
        manager.SetSprite("Scenes/MainScene/Layout/Game/Room/Image/Room1/Detail5");
        Assert.Equal("Room1_Detail5_Number_9", manager.GetSprite("Room1_Detail5_Number_9").name);
        manager.SetSprite("Scenes/MainScene/Layout/Game/Room/Image/Room3/Detail3");
        Assert.Equal("Room3_Detail3_TVImage_1", manager.GetSprite("Room3_Detail3_TVImage_1").name);
        // Switching folders drops the earlier folder's sprites.
        Assert.Null(manager.GetSprite("Room1_Detail5_Number_9"));
        // Destroyed so the manager doesn't stay in the static scene for later tests.
        UnityEngine.Object.Destroy(manager.gameObject);
    }

    // a button with ButtonAction shrinks on press and comes back on release
    [Fact]
    public void ButtonActionShrinksOnPressAndComesBack()
    {
        var button = UnityEngine.Object.Instantiate(L3_Asset.LoadPrefab("Layout_Title")).transform.Find("ButtonStart");
        game.Run(() => button.GetComponent<L3_OnPointerPress>().OnPointerDown(null));
        // Pressed scale is 1 / 1.1 ≈ 0.909, compared to 3 decimal places.
        Assert.Equal(1f / 1.1f, button.localScale.x, 3);
        game.Run(() => button.GetComponent<L3_OnPointerUp>().OnPointerUp(null));
        Assert.Equal(1f, button.localScale.x, 3);
        UnityEngine.Object.Destroy(button.parent.gameObject);
    }

    // Estring and Elong keep their values through L3_Blowfish
    [Fact]
    public void EstringAndElongKeepTheirValues()
    {
        var s = new Estring("セブンジュエル 7");
        Assert.Equal("セブンジュエル 7", s.Value);
        s.Value = "";
        Assert.Equal("", s.Value);
        var l = new Elong(-1234567890123L);
        Assert.Equal(-1234567890123L, l.Value);
        // long.MaxValue checks the upper edge survives the round trip.
        l.Value = long.MaxValue;
        Assert.Equal(long.MaxValue, l.Value);
    }

    // rule: L3_Blowfish is Blowfish ECB: Eric Young's vectors (keys and plaintexts of bytes < 0x80, so UTF-8 strings), PKCS7 block after
    [Theory]
    [InlineData("0000000000000000", "0000000000000000", "4ef997456198dd78")]
    public void BlowfishMatchesPublishedVectors(string key, string plain, string cipher)
    {
        string keyText = Encoding.UTF8.GetString(Convert.FromHexString(key));
        string plainText = Encoding.UTF8.GetString(Convert.FromHexString(plain));
        string encoded = L3_Blowfish.GetDornetroBlowfishEncodedText(plainText, keyText);
        // 8 bytes of plaintext plus a full 8-byte PKCS7 block make 16 bytes, which is 32 hex
        // characters. The first 16 are the vector's block.
        Assert.Equal(32, encoded.Length);
        Assert.Equal(cipher, encoded.Substring(0, 16));
        Assert.Equal(plainText, L3_Blowfish.GetDornetroBlowfishDecodedText(encoded, keyText));
    }
}
