/*
 * Plays the game through Host.Play against a Server that is disposed after each run, then checks
 * the printed output. Most tests write a save into a fresh data folder, tap Continue and run a
 * command script. The output is split into screen listings, and regular expressions pull out room
 * layouts, arrows, sprite digits, texts and sounds. Saved, Continue, Screens and All are the chain
 * these tests share. The walkthrough test instead starts from an empty data folder and a script
 * file in the repository.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The rooms, puzzles, item uses, stories and the clear screen, played through the example host.
public class RoomTests
{
    // A data folder holding the game's own save: "Flag" is 1, "Key=V" is V (nowPlayng and isTutorial always set).
    static string Saved(string save)
    {
        var data = Host.NewData();
        // Each word becomes a JSON member under the "0_" prefix. "Item1=14" gives "0_Item1":14 and
        // "DoorOpen" gives "0_DoorOpen":1. The text after '=' is written raw, so it must already
        // be a JSON value such as a number. An empty save leaves only the two fixed keys.
        var pairs = ("nowPlayng isTutorial " + save).Split(' ', System.StringSplitOptions.RemoveEmptyEntries)
            .Select(w => "\"0_" + (w.Contains('=') ? w.Replace("=", "\":") : w + "\":1"));
        // The file holds one flat object, for example
        // {"0_nowPlayng":1,"0_isTutorial":1,"0_DoorOpen":1}.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{" + string.Join(",", pairs) + "}");
        return data;
    }

    // Continues the saved game, plays the commands and returns each `screen` listing (with what was printed after it).
    static string[] Continue(string save, string commands)
    {
        using (var server = new Server())
        {
            // The save is only loaded once ButtonContinue is tapped, so that tap is put ahead of
            // the test's own commands.
            return Screens(Host.Play(server.Url, Saved(save), "tap ButtonContinue; " + commands));
        }
    }

    static string[] Screens(string output)
    {
        // Each piece starts at a listing marker and runs to the next one. Skip(1) drops the text
        // printed before the first listing, so sounds printed earlier appear in no screen.
        return output.Split("L3_Prefab(Clone)").Skip(1).ToArray();
    }

    // The captured group of each match, joined: the arrows shown, the digits on the panels, ...
    static string All(string screen, string pattern)
    {
        // With no match this returns an empty string, so a screen without arrows compares equal to
        // "".
        return string.Join(" ", Regex.Matches(screen, pattern).Select(m => m.Groups[1].Value));
    }

    static string Arrows(string screen)
    {
        return All(screen, @"RoomChangeArrow(\w+)");
    }

    [Fact]
    public void ArrowsDoorsAndDetailsChangeTheRoomAndTapsWaitForTheBlackOut()
    {
        // The path runs room 1, then 2 (the second tap is swallowed), then 4, then room 5 through
        // the door opened by the save. From there it goes to room 6, back to 5, into room 5's
        // detail, then back to 5 and back to 2, and finally into and out of room 2's detail.
        var s = Continue("DoorOpen Item11Use",
            "screen; tap RoomChangeArrowRight 0.1; tap RoomChangeArrowRight; screen; " +
            "tap RoomChangeArrowRight; tap RoomChangeArrowRight; screen; tap RoomChangeArrowLeft; tap RoomChangeArrowLeft; " +
            "tap DoorOpen; screen; tap RoomChangeArrowRight; screen; tap RoomChangeArrowLeft; tap Bed; screen; " +
            "tap RoomChangeArrowBack; screen; tap RoomChangeArrowBack; screen; tap FoliagePlant; tap Picture; screen; " +
            "tap RoomChangeArrowBack; screen");
        Assert.Contains("Layout_Room1(Clone)", s[0]);
        Assert.Equal("Right", Arrows(s[0]));
        // the second tap fell in the fade: one room on, not two
        Assert.Contains("Layout_Room2(Clone)", s[1]);
        Assert.Equal("Left Right", Arrows(s[1]));
        // Two plain taps from room 2 reach room 4, so without the short number both taps count.
        Assert.Contains("Layout_Room4(Clone)", s[2]);
        Assert.Equal("Left", Arrows(s[2]));
        Assert.Contains("Layout_Room5(Clone)", s[3]);
        Assert.Equal("Right Back", Arrows(s[3]));
        Assert.Contains("Layout_Room6(Clone)", s[4]);
        Assert.Equal("Left", Arrows(s[4]));
        Assert.Contains("Layout_Room5_Detail1(Clone)", s[5]);
        Assert.Equal("Back", Arrows(s[5]));
        // back from a detail of room 5 stays in room 5, back from room 5 goes to room 2
        Assert.Contains("Layout_Room5(Clone)", s[6]);
        Assert.Contains("Layout_Room2(Clone)", s[7]);
        Assert.Contains("Layout_Room2_Detail2(Clone)", s[8]);
        Assert.Contains("Layout_Room2(Clone)", s[9]);
        // The host's "nothing was tapped" text never appears, so every tap, including the one lost
        // in the fade, found an object.
        Assert.DoesNotContain("nothing was tapped", string.Concat(s));
    }

    [Fact]
    public void WalkthroughPlaysEveryPuzzleItemAndStoryToTheClearScreenAndItsButtons()
    {
        string output;
        using (var server = new Server())
        {
            output = Host.Play(server.Url, Host.NewData(), File.ReadAllText(Path.Combine(Host.Repo, "tests/walkthrough.txt")) +
                "screen; tap ButtonNext; tap ButtonReview; tap ButtonApp; tap ButtonTop; screen");
        }
        Assert.DoesNotContain("nothing was tapped", output);
        Assert.DoesNotContain("[Exception]", output);
        // story 1 first; the lock's answer, the key, story 2; the other puzzles, every item used, the jewels (7th: special),
        // the door knob, the front door, story 3
        var sounds = All(output, @"\[Sound\] (?!button_?[tT]ap)(\w+)");
        Assert.Equal("s1 s2 s3 s4 s5 s6 s7 s8 hintcoin item_get mono_in item_get hintcoin item_get strike item_get hintcoin " +
            "item_get item_get item_get polishing mono_in mono_in answer small_door item_get s9 s10 s11 s12 s13 key_open big_door " +
            "zipper item_get hintcoin answer item_get hintcoin item_get answer slide_door item_get answer monooto item_get nail item_get " +
            "penchi item_get mono_in mono_in mono_in special monooto item_get mono_in big_door s14 s15 s16 s17 s18 s19", sounds);
        var s = Screens(output);
        // Only indented lines that start with a Button name match, so this is the order of the
        // clear screen's buttons in the listing.
        Assert.Equal("ButtonNext ButtonReview ButtonTop ButtonApp", All(s[0], @"\n +(Button\w+)"));
        // The three button taps after the listing each print a URL, with a buttonTap sound between
        // them, and ButtonTop then leads to the title with the review popup.
        Assert.Contains("[URL] http://home.game-server.example/category.html?category=escape\n[Sound] buttonTap\n" +
            "[URL] market://details?id=com.MIVATRA.Escape_SevenJewel\n[Sound] buttonTap\n" +
            "[URL] market://details?id=com.MIVATRA.NarikinDentetsu\n", s[0]);
        Assert.Contains("Layout_Title(Clone)", s[1]);
        Assert.Contains("Popup_Review(Clone)", s[1]);
    }

    [Fact]
    public void DvdShowsTheTvPicturesAndTheSeventhJewelOpensTheBox()
    {
        var tv = Continue("Item1=14 Item14Get Item13Use",
            "tap RoomChangeArrowRight; tap RoomChangeArrowRight; tap TVStand; tap ItemBase_1; tap DVDPlayer 0.5; " +
            "wait 1; screen; wait 1; screen; wait 1; screen; wait 1; screen; wait 1; screen");
        // Each of the first four screens must hold exactly one TV image, because two matches would
        // join into "1 2" and fail.
        Assert.Equal("1 2 3 4", string.Join(" ", tv.Take(4).Select(x => All(x, @"TVImage_On sprite=Room3_Detail3_TVImage_(\d)"))));
        Assert.DoesNotContain("TVImage_On", tv[4]);
        Assert.Contains("PlayMark", tv[4]);
        Assert.Contains("静止画が淡々と流れてなんかシュールでしたね～", tv[4]);
        // The DVD, held in slot 1, was used up by the time the pictures end.
        Assert.DoesNotContain("Item_1 sprite", tv[4]);

        var box = Continue("Item1Use Item2Use Item3Use Item4Use Item5Use Item6Use SetJewelCount=6 Item7Get Item1=7",
            "tap JewelryBox; tap JewelryBox; screen; tap ItemBase_1; tap JewelryBoxLid 2; screen; tap JewelryBoxLid; tap DoorKnob; screen");
        // Six jewels are shown in their set state, and none shine before the seventh is placed.
        Assert.Equal("1 2 3 4 5 6", All(box[0], @"Jewel_(\d) state=JewelMaido"));
        Assert.DoesNotContain("JewelShine", box[0]);
        Assert.Equal("1 2 3 4 5 6 7", All(box[1], @"JewelShine_(\d)"));
        Assert.Contains("やった～！遂に私はやりました！", box[1]);
        Assert.Contains("[Sound] special", box[0]); // printed after the first listing
        Assert.DoesNotContain("JewelryBoxLid", box[2]);
        // Opening the box empties the lid and puts item 16 into slot 1.
        Assert.Contains("Item_1 sprite=Item_16", box[2]);
        Assert.Contains("ItemImage sprite=ItemGet_16", box[2]);
    }

    [Fact]
    public void WrongEntriesResetTheLockAndTheDialAndLeaveTheDrawerShut()
    {
        // Each tap is followed by a 0.1 wait, so repeated taps on one panel are not lost in a
        // fade.
        string Taps(string name, int n) => string.Concat(Enumerable.Repeat("tap " + name + " 0.1; ", n));
        var s = Continue("DoorOpen Item11Use",
            // number lock 4-2-1-7
            "tap Shelf; tap ShelfBase; " + Taps("Panel1", 4) + Taps("Panel2", 2) + Taps("Panel3", 1) + Taps("Panel4", 7) +
            "screen; tap ButtonOK; screen; tap RoomChangeArrowBack; tap RoomChangeArrowRight; tap DoorOpen; tap Shelf; tap QuestBox_1; " +
            // room 5's panels 2-4-5-2
            Taps("Panel_1", 1) + Taps("Panel_2", 3) + Taps("Panel_3", 4) + Taps("Panel_4", 1) + "screen; tap ButtonOK; screen; " +
            // room 6's dial 3-4-2
            "tap RoomChangeArrowBack; tap RoomChangeArrowRight; tap QuestBox_1; " + Taps("Panel_1", 3) + Taps("Panel_2", 4) +
            Taps("Panel_3", 2) + "screen; tap ButtonOK; screen; " +
            // room 6's panels 5-4-2-2: checked on each tap, no reset, the drawer stays shut
            "tap RoomChangeArrowBack; tap Desk; tap DrawerUnderClose; " + Taps("Panel_1", 4) + Taps("Panel_2", 3) +
            Taps("Panel_3", 1) + Taps("Panel_4", 1) + "tap DrawerClose; screen");
        // The lock's digits start at 0, and each tap adds one: 4, 2, 1 and 7 taps give 4 2 1 7.
        Assert.Equal("4 2 1 7", All(s[0], @"Number sprite=Room1_Detail5_Number_(\d)"));
        Assert.Equal("0 0 0 0", All(s[1], @"Number sprite=Room1_Detail5_Number_(\d)"));
        // These panels start at 1: 1, 3, 4 and 1 taps give 2 4 5 2, and a wrong answer resets them
        // to 1 1 1 1.
        Assert.Equal("2 4 5 2", All(s[2], @"Panel_\d sprite=Room5_Detail4_Panel_\d_(\d)"));
        Assert.Equal("1 1 1 1", All(s[3], @"Panel_\d sprite=Room5_Detail4_Panel_\d_(\d)"));
        Assert.Contains("ButtonOK", s[3]);
        // The dial starts at 0, and a wrong answer resets it to 0 0 0.
        Assert.Equal("3 4 2", All(s[4], @"Panel_\d sprite=Room6_Detail3_Panel_\d_(\d)"));
        Assert.Equal("0 0 0", All(s[5], @"Panel_\d sprite=Room6_Detail3_Panel_\d_(\d)"));
        Assert.Contains("QuestBox", s[5]);
        // The drawer panels also start at 1: 4, 3, 1 and 1 taps give 5 4 2 2.
        Assert.Equal("5 4 2 2", All(s[6], @"Panel_\d sprite=Room6_Detail2_Panel_(\d)"));
        Assert.Contains("DrawerClose", s[6]);
        Assert.DoesNotContain("JewelPurple", s[6]);
        // Only the three OK presses on wrong entries play the wrong sound; the drawer adds none.
        Assert.Equal(3, Regex.Matches(string.Concat(s), @"\[Sound\] hazure").Count);
        Assert.DoesNotContain("[Sound] answer", string.Concat(s));
    }

    [Fact]
    public void TheBagHoldsFiveItemsAndRefusesASixth()
    {
        var s = Continue("Item1=8 Item2=10 Item3=12 Item4=13",
            "tap Vase; tap JewelOrange; screen; tap BackAlpha; tap RoomChangeArrowBack; tap RoomChangeArrowRight; " +
            "tap FoliagePlant; tap Hammer; screen");
        // Slots 1 to 4 hold items 8, 10, 12 and 13, and the orange jewel (item 1) fills slot 5.
        Assert.Equal("8 10 12 13 1", All(s[0], @"Item_\d sprite=Item_(\d+)"));
        Assert.Contains("ItemImage sprite=ItemGet_1", s[0]);
        Assert.Equal("8 10 12 13 1", All(s[1], @"Item_\d sprite=Item_(\d+)"));
        Assert.Contains("TapText text=\"アイテムがいっぱいみたいです\"", s[1]);
        Assert.Contains("Hammer", s[1]);
        Assert.DoesNotContain("Popup_GetItem", s[1]);
        // This covers only the text from the first listing to the second.
        Assert.DoesNotContain("[Sound] item_get", s[0]);

        // a bag filled again in a slot that a use emptied, not the last one, is full too
        s = Continue("Item1=8 Item3=12 Item4=13 Item5=10",
            "tap Vase; tap JewelOrange; tap BackAlpha; tap RoomChangeArrowBack; tap RoomChangeArrowRight; tap FoliagePlant; tap Hammer; screen");
        // The empty slot 2 takes the jewel, so the bag is full with slot 5 already used.
        Assert.Equal("8 1 12 13 10", All(s[0], @"Item_\d sprite=Item_(\d+)"));
        Assert.Contains("TapText text=\"アイテムがいっぱいみたいです\"", s[0]);
        Assert.Contains("Hammer", s[0]);
    }
}
