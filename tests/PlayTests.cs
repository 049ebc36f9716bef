using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The game's screens and play, through the example host, checked in what it prints.
public class PlayTests
{
    const string Tutorial = "\"0_isTutorial\":1";

    // A data folder whose save already holds these PlayerPrefs entries ("0_" is the first generation).
    static string Saved(string entries)
    {
        var data = Host.NewData();
        // Entries are wrapped into one JSON object, so "" gives "{}".
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{" + entries + "}");
        return data;
    }

    // The `screen` listings of an output, in order (index 0 is what came before the first).
    static string[] Screens(string output)
    {
        // Every `screen` listing starts at this line, so two screens split the output into 3
        // parts.
        return output.Split("\nL3_Prefab(Clone)\n");
    }

    static int Count(string text, string part)
    {
        // Escaped, so parts like "[Warning]" are matched literally.
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    static string Repeat(string command, int times)
    {
        // For example, 3 times gives "tap BackAlpha; tap BackAlpha; tap BackAlpha".
        return string.Join("; ", Enumerable.Repeat(command, times));
    }

    // Start: the title under the L3 overlay; the debug button only in a debug build.
    [Fact]
    public void StartShowsTheTitleUnderTheOverlay()
    {
        using (var server = new Server())
        {
            var s = Screens(Host.Play(server.Url, Host.NewData(), "screen"))[1];
            Assert.Contains("  Camera28_L3\n    BlackOut\n    DebugLog\n    AntiOverflow\n", s);
            Assert.Contains("    LayoutRoot\n      Layout_Title(Clone)\n        Background\n        ButtonStart\n", s);
            Assert.DoesNotContain("ButtonContinue", s);
            // Only the debug build adds Button under DebugLog.
            var debug = Screens(Host.Play(server.Url, Host.NewData(), "screen", debug: true))[1];
            Assert.Contains("    DebugLog\n      Button\n", debug);
        }
    }

    // New game with saved progress: Popup_StartConf, No and the backdrop close it, Yes erases and starts story 1, then the tutorial.
    [Fact]
    public void NewGameOverSavedProgressAsksThenPlaysStoryOne()
    {
        using (var server = new Server())
        {
            var data = Saved("\"0_nowPlayng\":1," + Tutorial + ",\"0_Item1\":1,\"0_Item1Get\":1");
            var s = Screens(Host.Play(server.Url, data,
                "tap ButtonStart; screen; tap ButtonNo; screen; tap ButtonStart; tap BackAlpha; screen; tap ButtonStart; tap ButtonYes 2; screen; "
                + Repeat("tap BackAlpha", 8) + "; screen"));
            Assert.Contains("Popup_StartConf(Clone)\n          BackAlpha\n          ButtonYes\n          ButtonNo", s[1]);
            Assert.DoesNotContain("Popup_StartConf", s[2]);
            Assert.DoesNotContain("Popup_StartConf", s[3]);
            Assert.Contains("Layout_Title(Clone)", s[3]);
            Assert.Contains("Layout_Game(Clone)", s[4]);
            Assert.Contains("MainText text=\"あれっ？ドアノブがありません！\"", s[4]);
            Assert.DoesNotContain("Item_1", s[4]);
            Assert.DoesNotContain("Layout_Story", s[5]);
            Assert.Contains("Popup_Tutorial(Clone)", s[5]);
            // Yes erased the progress by moving to generation 1, away from the "0_" entries.
            Assert.Contains("\"L3_PlayerPrefs_Generation\":1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        }

        // user data the game can't read: no login, not even at a second try; the title stays
        using (var bad = new MalformedServer())
        {
            // Tapped twice: even the second try doesn't log in.
            var s = Screens(Host.Play(bad.Url, Host.NewData(), "tap ButtonStart 2; tap ButtonStart 2; screen"));
            Assert.Contains("Layout_Title(Clone)", s[1]);
            Assert.DoesNotContain("Layout_Game", s[1]);
        }
    }

    // Continue after a restart keeps the items and flags.
    [Fact]
    public void ContinueAfterARestartKeepsItemsAndFlags()
    {
        using (var server = new Server())
        {
            var data = Saved(Tutorial);
            // The same data folder is reused by the second run, so only what was saved can carry
            // over.
            Host.Play(server.Url, data, "tap ButtonStart; tap Vase; tap HintCoin; tap JewelOrange; tap BackAlpha");
            var s = Screens(Host.Play(server.Url, data, "screen; tap ButtonContinue; screen; tap Vase; screen"));
            Assert.Contains("ButtonContinue", s[1]);
            Assert.Contains("Item_1 sprite=Item_1", s[2]);
            Assert.Contains("NumberW_1 sprite=NumberW_1", s[2]);
            Assert.Contains("Layout_Room1_Detail1(Clone)\n            JewelryBox\n        NumberW_1", s[3]);
        }
    }

    // Items: pick up shows Popup_GetItem and fills the next slot; select, tap the selected one again for its popup and description.
    [Fact]
    public void ItemsArePickedSelectedAndDescribed()
    {
        using (var server = new Server())
        {
            // Slot 1 already holds item 9, so the picked item goes to slot 2.
            var output = Host.Play(server.Url, Saved(Tutorial + ",\"0_Item1\":9"),
                "tap ButtonStart; tap Vase; tap JewelOrange; screen; tap BackAlpha; tap ItemBase_1; screen; wait 0.5; tap ItemBase_1; screen");
            var s = Screens(output);
            Assert.Contains("[Sound] item_get", output);
            Assert.Contains("Popup_GetItem(Clone)\n            BackAlpha\n            ItemImage sprite=ItemGet_1\n            ItemName sprite=ItemName_1", s[1]);
            Assert.Contains("ItemBase_1\n          Item_1 sprite=Item_9\n        ItemBase_2\n          Item_2 sprite=Item_1\n        ItemBase_3", s[1]);
            Assert.DoesNotContain("JewelOrange", s[1]);
            Assert.DoesNotContain("Popup_GetItem", s[2]);
            Assert.Contains("Item_1 sprite=Item_9\n          ItemSelect_1\n", s[2]);
            Assert.DoesNotContain("ItemSelect_2", s[2]);
            Assert.Contains("ItemImage sprite=ItemGet_9\n            ItemName sprite=ItemName_9", s[3]);
            Assert.Contains("TapText text=\"トンカチです\"\n          MiniCharacter sprite=Sakura_hohoemi_mini", s[3]);
        }
    }

    // A scenery tap shows Sakura's line with her face; tapping the text closes it.
    [Fact]
    public void TapTextShowsSakurasLineAndClosesOnTap()
    {
        using (var server = new Server())
        {
            var s = Screens(Host.Play(server.Url, Saved(Tutorial), "tap ButtonStart; tap Window; screen; tap TapTextClickTarget; screen"));
            Assert.Contains("TapTextArea\n          TapText text=\"外はいいお天気なのに、私はユーウツです…\"\n          MiniCharacter sprite=Sakura_komari_mini", s[1]);
            Assert.DoesNotContain("TapTextArea", s[2]);
        }
    }

    // Hint coins: counter and remaining number, Popup_HintCoinComplete at the fifth.
    [Fact]
    public void FifthHintCoinCompletes()
    {
        using (var server = new Server())
        {
            // Four coins already, so the coin picked here is the fifth: remaining goes from 1 to
            // 0.
            var output = Host.Play(server.Url, Saved(Tutorial + ",\"0_HintCoin\":4,\"0_Complete\":4"),
                "tap ButtonStart; screen; tap Vase; tap HintCoin; screen; tap BackAlpha; screen");
            var s = Screens(output);
            Assert.Contains("NumberW_1 sprite=NumberW_4\n        RemainingNumber sprite=Number_1\n        HintCompBefore\n", s[1]);
            Assert.Contains("[Sound] hintcoin", output);
            Assert.Contains("NumberW_1 sprite=NumberW_5\n        RemainingNumber sprite=Number_0\n        HintCompAfter\n", s[2]);
            Assert.Contains("Popup_HintCoinComplete(Clone)", s[2]);
            Assert.Contains("TapText text=\"ヒントコインを入手しました\"", s[2]);
            // The picked coin no longer appears in the room.
            Assert.DoesNotContain("            HintCoin\n", s[2]);
            Assert.DoesNotContain("Popup_HintCoinComplete", s[3]);
        }
    }

    // Hints: the list over 3 pages, a coin opens a hint and its more hint, links, back buttons.
    [Fact]
    public void HintListPagesAndCoinOpenedHints()
    {
        using (var server = new Server())
        {
            // Two coins: one opens hint 8 and one its more hint. NumberW goes 2 → 1 → 0.
            var output = Host.Play(server.Url, Saved(Tutorial + ",\"0_HintCoin\":2"),
                "tap ButtonStart; tap ButtonHint 2; screen; tap ChangeArrowRight 2; screen; tap ChangeArrowRight 2; screen; tap ChangeArrowLeft 2; "
                + "tap List_8/Base; screen; tap ButtonYes 2; screen; tap ButtonMoreHint; tap ButtonYes 2; screen; tap ButtonFeature; tap ButtonEscape; "
                + "tap ButtonBackToHint 2; screen; tap ButtonMoreHint 2; screen; tap ButtonBackToHintList 2; screen; tap ButtonBack 2; screen");
            var s = Screens(output);
            Assert.Contains("Layout_HintList(Clone)", s[1]);
            // Six hints a page: List_1–6, then List_7–12, then only List_13 on the third page.
            Assert.Equal(6, Count(s[1], "ListCoin"));
            Assert.Contains("List_1\n", s[1]);
            Assert.Contains("List_6\n", s[1]);
            Assert.DoesNotContain("ChangeArrowLeft", s[1]);
            Assert.Contains("ChangeArrowRight", s[1]);
            Assert.Contains("ChangeArrowLeft\n        ChangeArrowRight\n", s[2]);
            Assert.Contains("List_7\n", s[2]);
            Assert.Contains("List_12\n", s[2]);
            Assert.DoesNotContain("List_6\n", s[2]);
            Assert.Contains("ChangeArrowLeft", s[3]);
            Assert.DoesNotContain("ChangeArrowRight", s[3]);
            Assert.Contains("List_13\n            Base\n            ListText sprite=Hint_ListText_13\n", s[3]);
            Assert.Equal(1, Count(s[3], "ListText sprite"));
            Assert.Contains("Popup_UseHintCoin(Clone)", s[4]);
            Assert.Contains("Layout_Hint(Clone)\n        NumberW_1 sprite=NumberW_1\n", s[5]);
            Assert.Contains("HintText sprite=Hint_HintText_8\n        Hint_MoreCoin\n", s[5]);
            Assert.Contains("Layout_HintMore(Clone)\n        NumberW_1 sprite=NumberW_0\n", s[6]);
            Assert.Contains("HintText sprite=Hint_MoreHintText_8\n", s[6]);
            Assert.Contains("[URL] http://home.game-server.example/category.html?category=leave\n", output);
            Assert.Contains("[URL] http://home.game-server.example/category.html?category=escape\n", output);
            Assert.Contains("Layout_Hint(Clone)", s[7]);
            // An opened hint costs nothing again: no coin mark and no UseHintCoin popup.
            Assert.DoesNotContain("Hint_MoreCoin", s[7]);
            Assert.Contains("Layout_HintMore(Clone)", s[8]);
            Assert.DoesNotContain("Popup_UseHintCoin", s[8]);
            Assert.Contains("Layout_HintList(Clone)", s[9]);
            Assert.Contains("Layout_Game(Clone)", s[10]);
        }
    }

    // All hints for a purchase: the billing stand-in answers unpaid, so no hint opens.
    [Fact]
    public void AllHintOpenUnpaidOpensNothing()
    {
        using (var server = new Server())
        {
            var data = Saved(Tutorial);
            var output = Host.Play(server.Url, data, "tap ButtonStart; tap ButtonHint 2; tap ButtonHintOpen; screen; tap ButtonYes; screen; tap Base; screen");
            var s = Screens(output);
            Assert.Contains("Popup_AllHintOpen(Clone)", s[1]);
            Assert.Contains("[Billing] purchase all_hint: failed", output);
            Assert.DoesNotContain("Popup_AllHintOpen", s[2]);
            Assert.Equal(6, Count(s[2], "ListCoin"));
            Assert.Contains("Popup_UseHintCoin(Clone)", s[3]);
            // An unpaid purchase saves nothing about opened hints.
            Assert.DoesNotContain("HintOpen", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        }
    }

    // Server: an unreachable server shows Layout_Loading, then Popup_ServerError; its backdrop goes back to the title.
    [Fact]
    public void UnreachableServerShowsServerErrorAndBackdropGoesToTitle()
    {
        // 0.5 plus 11 seconds covers all the retries before the popup.
        var s = Screens(Host.Play(NoServerUrl(), Host.NewData(), "tap ButtonStart 0.5; screen; wait 11; screen; tap BackAlpha 2; screen"));
        Assert.Contains("Layout_Loading(Clone)", s[1]);
        Assert.Contains("Popup_ServerError(Clone)\n        BackAlpha\n", s[2]);
        Assert.DoesNotContain("Layout_Loading", s[2]);
        Assert.Contains("Layout_Title(Clone)", s[3]);
        Assert.DoesNotContain("Popup_ServerError", s[3]);
        Assert.DoesNotContain("Layout_Game", s[3]);
        Assert.DoesNotContain("BlackOut", s[3]); // the title was laid out again through a black-out fade
    }

    // Server: maintenance shows the server's text; its button goes back to the title.
    [Fact]
    public void MaintenanceShowsTheServersTextAndGoesBackToTitle()
    {
        using (var server = new Server("--maintenance", "ただいまメンテナンス中です"))
        {
            var s = Screens(Host.Play(server.Url, Host.NewData(), "tap ButtonStart; screen; tap buttun_backtitle 2; screen"));
            Assert.Contains("Popup_Maintenance(Clone)\n        Text text=\"ただいまメンテナンス中です\"\n", s[1]);
            Assert.DoesNotContain("Layout_Game", s[1]);
            Assert.Contains("Layout_Title(Clone)", s[2]);
            Assert.DoesNotContain("Popup_Maintenance", s[2]);
        }
    }

    // Server: a newer version asked shows Popup_NeedUpdate; OK opens the store.
    [Fact]
    public void NeedUpdateOpensTheStore()
    {
        using (var server = new Server("--need-version", "2.0"))
        {
            var output = Host.Play(server.Url, Host.NewData(), "tap ButtonStart; screen; tap PopupButtonOK");
            var s = Screens(output);
            Assert.Contains("Popup_NeedUpdate(Clone)", s[1]);
            Assert.DoesNotContain("Layout_Game", s[1]);
            // EndsWith: the store URL is the last thing printed after OK.
            Assert.EndsWith("[URL] market://details?id=com.MIVATRA.Escape_SevenJewel\n", output);
        }
    }

    // Review on the title after the ending: review opens the store, later closes and asks again, never-again stops it.
    [Fact]
    public void ReviewAfterTheEnding()
    {
        using (var server = new Server())
        {
            // The same ending is played three times, so the review popup can be checked after
            // each.
            var ending = "tap DoorOpen; " + Repeat("tap BackAlpha", 5) + "; tap BackAlpha 2; tap ButtonTop 2; screen";
            var output = Host.Play(server.Url, Saved("\"0_nowPlayng\":1," + Tutorial + ",\"0_Item16Use\":1,\"0_EscapeDoor\":1"),
                "tap ButtonContinue 2; " + Repeat("tap RoomChangeArrowRight 2", 3) + "; " + ending
                + "; tap ButtonReview; tap ButtonAfter; screen; tap ButtonContinue 2; " + ending
                + "; tap ButtonNotView; screen; tap ButtonContinue 2; " + ending);
            var s = Screens(output);
            Assert.Contains("Layout_Title(Clone)", s[1]);
            Assert.Contains("Popup_Review(Clone)", s[1]);
            Assert.Contains("[URL] market://details?id=com.MIVATRA.Escape_SevenJewel\n", output);
            Assert.DoesNotContain("Popup_Review", s[2]);
            Assert.Contains("Popup_Review(Clone)", s[3]);
            Assert.DoesNotContain("Popup_Review", s[4]);
            Assert.Contains("Layout_Title(Clone)", s[5]);
            Assert.DoesNotContain("Popup_Review", s[5]);
        }
    }

    // Debug build: the debug button toggles the log window with the last lines logged.
    [Fact]
    public void DebugButtonTogglesTheLogWindow()
    {
        using (var server = new Server())
        {
            var s = Screens(Host.Play(server.Url, Saved(Tutorial), "tap ButtonStart; screen; tap Button; screen; wait 0.5; tap Button; screen", debug: true));
            Assert.DoesNotContain("\n      Window\n", s[1]);
            Assert.Contains("    DebugLog\n      Button\n      Window\n        Alpha\n        Text text=\"", s[2]);
            Assert.Contains("AuthUniqueId Editor Android_", s[2]);
            Assert.Contains("リトライUpStoneの対象はありません", s[2]);
            Assert.DoesNotContain("\n      Window\n", s[3]);
        }
    }

    // A tap leaves a tap effect that goes after a second.
    [Fact]
    public void TapEffectGoesAfterASecond()
    {
        using (var server = new Server())
        {
            var s = Screens(Host.Play(server.Url, Saved(Tutorial), "tap ButtonStart 2; screen; tap Window 0.5; screen; wait 1; screen"));
            Assert.DoesNotContain("TapEffectPrefab", s[1]);
            Assert.Contains("    TapEffectPrefab(Clone)\n", s[2]);
            Assert.DoesNotContain("TapEffectPrefab", s[3]);
        }
    }

    // Sound: a new game without progress plays the button effect, then story 1's voices line by line.
    [Fact]
    public void EffectsAndVoicesArePlayed()
    {
        using (var server = new Server())
        {
            var output = Host.Play(server.Url, Host.NewData(), "tap ButtonStart; tap BackAlpha; tap BackAlpha");
            var sounds = output.Split('\n').Where(l => l.StartsWith("[Sound]")).ToArray();
            Assert.Equal(new[] { "[Sound] buttonTap", "[Sound] s1", "[Sound] s2", "[Sound] s3" }, sounds);
            Assert.DoesNotContain("Popup_StartConf", output);
        }
    }

    // Rules: hint coins stop at five, and the complete popup is not shown again.
    [Fact]
    public void HintCoinsStopAtFiveAndCompletePopupOnlyOnce()
    {
        using (var server = new Server())
        {
            var s = Screens(Host.Play(server.Url, Saved(Tutorial + ",\"0_HintCoin\":5,\"0_Complete\":5,\"0_isHintCoinComplete\":1"),
                "tap ButtonStart; screen; tap Vase; tap HintCoin; screen"));
            Assert.Contains("HintCompAfter", s[1]);
            Assert.DoesNotContain("Popup_HintCoinComplete", s[1]);
            Assert.Contains("NumberW_1 sprite=NumberW_5\n        RemainingNumber sprite=Number_0\n", s[2]);
            Assert.DoesNotContain("Popup_HintCoinComplete", s[2]);
        }
    }

    // Rules: a locked hint with no coin gives Popup_NotEnoughHintCoin instead of the hint.
    [Fact]
    public void LockedHintWithoutCoinIsNotEnough()
    {
        using (var server = new Server())
        {
            var s = Screens(Host.Play(server.Url, Saved(Tutorial), "tap ButtonStart; tap ButtonHint 2; tap Base; tap ButtonYes 2; screen"));
            Assert.Contains("Popup_NotEnoughHintCoin(Clone)", s[1]);
            Assert.DoesNotContain("Popup_UseHintCoin", s[1]);
            Assert.Contains("Layout_HintList(Clone)", s[1]);
            Assert.DoesNotContain("Layout_Hint(Clone)", s[1]);
        }
    }

    // Rules: an unreachable server is retried twice, five seconds apart, before Popup_ServerError.
    [Fact]
    public void UnreachableServerOnlyAfterItsRetries()
    {
        // Attempts at 0, 5 and 10 seconds: two warnings by 9.5 s, the third and the popup by 10.5
        // s.
        var output = Host.Play(NoServerUrl(), Host.NewData(), "tap ButtonStart 9.5; screen; wait 1; screen", debug: true);
        var s = Screens(output);
        Assert.Equal(2, Count(s[0], "[Warning] L3_WWW:"));
        Assert.Equal(3, Count(output, "[Warning] L3_WWW:"));
        Assert.Contains("Layout_Loading(Clone)", s[1]);
        Assert.DoesNotContain("Popup_ServerError", s[1]);
        Assert.Contains("Popup_ServerError(Clone)", s[2]);
    }

    // A loopback URL where nothing listens.
    static string NoServerUrl()
    {
        // Nothing listens there, so every connection is refused.
        return "http://127.0.0.1:" + Host.FreePort() + "/";
    }
}
