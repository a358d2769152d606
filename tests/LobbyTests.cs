// The platform's jobs as a player runs them: the host's Login and Lobby scenes
// against the stand-in server, typed names and clicks; then the rules those jobs rest on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from Harness.Start, directly or through Enter or Connected, which resets the
/// engine and clears the log. The tests share Harness's static engine, log and server, so they
/// depend on xUnit running one class's tests one after another.
/// </summary>
public class LobbyTests
{
    /// <summary>
    /// Counter appended to every new account name so each call gets an account the server has not
    /// seen. It is incremented before use, so the first NewAccount("hud") of a run gives "lobhud1".
    /// </summary>
    static int serial;
    /// <summary>A new account for this run (its first login of the day: the sign-in view opens).</summary>
    static string NewAccount(string tag) { return "lob" + tag + (++serial); }

    /// <summary>
    /// Only active objects are found, so a hidden view reads as null, just as a view that is
    /// missing does.
    /// </summary>
    static GameObject Obj(string path) { return Harness.Find(path); }
    /// <summary>
    /// Returns null when the object is not shown, so waits can tell "not there yet" apart from an
    /// empty text.
    /// </summary>
    static string Txt(string path) { GameObject g = Obj(path); return g == null ? null : g.GetComponent<Text>().text; }
    /// <summary>
    /// Only the part before '#' is looked up, so a name such as "item(Clone)#1" waits for an
    /// "item(Clone)" object and hands the whole name to Screen.Click. The wait's result is ignored;
    /// the assert on Click's return is what fails when the object never shows up.
    /// </summary>
    static void Click(string name)
    {
        Wait(() => Obj(name.Split('#')[0]) != null);
        Assert.True(Harness.Screen.Click(name), "click " + name);
    }
    static void Type(string name, string text) { Assert.True(Harness.Screen.Type(name, text), "type " + name); }
    /// <summary>
    /// Seconds are game time. The default 60 s is 1200 frames of 0.05 s, each followed by a 5 ms
    /// real sleep.
    /// </summary>
    static bool Wait(Func<bool> done, float seconds = 60f) { return Harness.Until(done, seconds); }
    /// <summary>
    /// The text of the message box, or null when no box is shown. Callers that read it straight
    /// after a click expect a box raised within that click, with no server round trip.
    /// </summary>
    static string Box() { return Txt("MessageBox/Box"); }
    /// <summary>
    /// Waits until the text matches. The failure message reads the text again, so it shows what was
    /// actually displayed.
    /// </summary>
    static void Is(string expected, string path) { Assert.True(Wait(() => Txt(path) == expected), path + ": " + Txt(path)); }
    static void CloseBox() { Click("MessageBox/CloseBtn"); }
    /// <summary>
    /// Fails the test if the object never appears in 60 s of game time. Otherwise returns its text.
    /// </summary>
    static string Shown(string path) { Assert.True(Wait(() => Obj(path) != null), path); return Txt(path); }

    /// <summary>Logs a new account in and closes the entry views (sign-in, then activity).</summary>
    static string Enter(string tag)
    {
        // A fresh account, because the entry views asserted below open only on an account's first
        // login of the day.
        string account = NewAccount(tag);
        Harness.Start();
        Harness.Login(account);
        // The activity view opens only after the sign-in view is closed, so the two closes must
        // happen in this order.
        Assert.True(Wait(() => Obj("Signin_bg/Close") != null), "sign-in view");
        Click("Signin_bg/Close");
        Assert.True(Wait(() => Obj("activity/Close") != null), "activity view");
        Click("activity/Close");
        // Returned so tests can send server commands such as "level <account> ..." for this
        // player.
        return account;
    }

    // Tables and version check, the login replies, the HUD, the tiles, the game list arrows
    [Fact]
    public void LoginRepliesThenTheLobbyShowsTheHudAndTiles()
    {
        // Ready waits until the tables have loaded the game list and the loading bar is hidden.
        Harness.Start();
        Assert.True(Harness.Ready());
        // The same four games, in the same order, as the game ports Harness.Server starts the
        // server with.
        Assert.Equal(new[] { 40, 47, 49, 50 }, PlatformData.instance.gamescene.GameNo);

        // With both fields empty the box appears at once, with no wait, so the empty-field checks
        // run before any request is sent.
        Click("loginBtn");
        Assert.Equal("請輸入帳號。", Box());
        // Each box is closed before the next click, so Box() reads only the newest message.
        CloseBox();
        Type("accountInput", "baduser");
        // The password is still empty, so the check on the second field fires next.
        Click("loginBtn");
        Assert.Equal("請輸入密碼。", Box());
        CloseBox();
        Type("passwordInput", "x");
        Click("loginBtn");
        // A wrong password needs the server's reply, so this step waits before reading the box.
        Assert.True(Wait(() => Box() != null));
        Assert.Equal("登入失敗 : 帳號密碼有誤。", Box());
        CloseBox();
        // The password "x" stays in its field, so only the account changes; the server refuses
        // this one as already logged in.
        Type("accountInput", "dupuser");
        Click("loginBtn");
        Assert.True(Wait(() => Box() != null));
        Assert.Equal("登入失敗 : 帳號重複登入。", Box());
        CloseBox();

        string account = NewAccount("hud");
        Harness.Login(account);
        Assert.Equal(account, PlayerPrefs.GetString("ACCOUNT"));
        // The coin text has no thousands separators: 1,000,000 plus 1,000 is shown as "1001000".
        Assert.True(Wait(() => Txt("BottonBG/coinTxt") == "1001000"));      // 1,000,000 + the first sign-in gift
        Is("10", "BottonBG/LvTxt");
        Is("1", "TopBG/VIPTxt");
        // The energy bar is EXP over NEXT_EXP. HudWaitsForLatePlayerData shows 300 of 1000 as
        // "30%", and this new account starts at a quarter.
        Is("25%", "BottonBG/Energy/Text");
        Assert.Equal(0.25f, Obj("BottonBG/Energy").GetComponent<Image>().fillAmount);
        foreach (string no in new[] { "40", "47", "49", "50" })
        {
            // Jackpot figures have thousands separators, so each shows at least four digits.
            Assert.Matches(@"^\d{1,3}(,\d{3})+$", Txt(no + "/JP0/Text"));
            Assert.Null(Obj(no + "/LOCK"));
            Assert.True(Obj(no).GetComponent<Button>().interactable);
        }

        // grid is the scroll content; its offset is added to a tile's local x to get where the
        // tile sits in the view.
        Transform grid = Obj("ScrollRect").GetComponent<ScrollRect>().content, first = Obj("Grid/40").transform;
        // Hold keeps the right arrow pressed across the frames Wait runs, so the list scrolls
        // until tile 40 moves behind tile 50. Release must follow, or later input would see the
        // arrow still held.
        Assert.True(Harness.Screen.Hold("Lobby/Right"));
        Assert.True(Wait(() => first.localPosition.x > Obj("Grid/50").transform.localPosition.x
            && first.localPosition.x + grid.localPosition.x < 640), "the first tile wraps round to the end and into the view");
        Harness.Screen.Release();
    }

    // Facebook and Google sign in through their SDK stand-ins, a partner account through the server's look-up
    [Fact]
    public void FacebookGoogleAndPartnerLoginsReachTheLobby()
    {
        // Each Harness.Start gives a fresh engine on the same server, so the three sign-ins below
        // do not affect one another.
        Harness.Start();
        Harness.Ready();
        Click("fbLoginBtn");
        Assert.True(Wait(() => Obj("Signin_bg/Close") != null));
        Assert.Equal("100000000000001@FB", PlatformData.instance.ID);
        Assert.False(ServerModel.inst.isGoldenAccount);
        Click("Signin_bg/Close");
        Click("activity/Close");
        Click("L/Info");
        Click("FriendBtn");
        Click("FBF");
        Assert.Equal("FB Test Friend", Shown("Friend/List/Friend0/name"));
        Click("InviteFB");
        Assert.True(Wait(() => Harness.Logged("Come play this great game  _____")));
        // Profile pictures are fetched from the server's HTTP /graph path, first the player's,
        // then the friend's.
        Assert.True(Wait(() => Harness.ServerSaid("GET /graph/100000000000001/picture")));
        Assert.True(Wait(() => Harness.ServerSaid("GET /graph/100000000000002/picture")));   // the friend's

        Harness.Start();
        Harness.Ready();
        Click("googleLoginBtn");
        Assert.True(Wait(() => Obj("Lobby") != null));
        // The Google account keeps its "@GOOGLE" suffix as the platform ID.
        Assert.Equal("g-test-user-0001@GOOGLE", PlatformData.instance.ID);

        Harness.Start();
        Harness.Ready();
        string partner = NewAccount("partner");
        Type("accountInput", partner);
        Type("passwordInput", "pw");
        Click("partnerLoginBtn");
        Assert.True(Wait(() => Obj("Lobby") != null));
        // The server logs request 1054 with the typed account as the first element of its array.
        Assert.True(Harness.ServerSaid("<- 1054 [\"" + partner + "\""));
    }

    // The entry chain (sign-in, then activity), the sign-in button, activity events
    [Fact]
    public void EntryChainShowsSignInThenActivity()
    {
        Harness.Start();
        Harness.Login(NewAccount("chain"));
        // A new account has signed in on day 1 only, so only the first day is lit.
        Assert.Equal("DAY1 ✓", Shown("Signin_bg/DAY_list/0/light"));
        Assert.Null(Obj("Signin_bg/DAY_list/1/light"));
        Is("本日獲得:金幣1,000", "Signin_bg/Text_b");
        Assert.Equal("1,000", Shown("youget/youget_bg/value"));
        Is("01", "Diarybtn/historyTxt");
        // The activity view waits behind the sign-in view.
        Assert.Null(Obj("activity/Close"));

        Click("Signin_bg/Close");
        Assert.Equal("序號兌換", Shown("activity/activity_list/Grid/item/Text"));
        Click("item(Clone)#1");
        Is("立即參加", "activity/Button/Text");
        Click("activity/Button");                                   // event 2|1: the friends view
        Assert.NotNull(Obj("Friend/Close"));
        Assert.Null(Obj("activity/Close"));
        // Leaving the chain through an activity's action still clears the sign-in flag.
        Assert.False(PlatformData.instance.isSinginFlag);

        Click("Friend/Close");
        // The activity view can be opened again from the top bar after the entry chain has ended.
        Click("TopBG/activity_btn");
        Click("activity_list/Grid/item");
        Click("activity/Button1");                                  // first entry, event 1: its web page
        Assert.True(Wait(() => Harness.ServerSaid("GET /game_client/event/event01.png")));
        Assert.True(Harness.Logged("[OpenURL] http://www.park.example/event/serial"));
        Click("activity/Close");
        // The diary button opens the sign-in view again outside the entry chain.
        Click("Diarybtn");
        Assert.True(Wait(() => Obj("Signin_bg/Close") != null));
    }

    // The accumulated gift: take it, the prize view, the coins, the next countdown
    [Fact]
    public void GiftIsTakenAndTheNextOneCountsDown()
    {
        Enter("gift");
        // The gift's animation appears only once the countdown has run out.
        Assert.True(Wait(() => Obj("LOBY/gift/giftani") != null));
        Click("LOBY/gift");
        // The prize view shows 500. Taking it raises the coins from 1,001,000 to 1,001,500.
        Assert.Equal("500", Shown("gift_prize/Text"));
        // The next gift's countdown is already under two minutes while the prize view is open.
        Assert.Matches(@"^00:0[01]:\d\d$", Shown("LOBY/gift/time"));
        string before = Txt("LOBY/gift/time");
        Click("gift_prize/Button");
        Assert.True(Wait(() => Txt("BottonBG/coinTxt") == "1001500"));
        Assert.Null(Obj("gift_prize"));
        // The countdown restarts when the gift is taken, and the button stays disabled until it
        // runs out.
        Assert.NotEqual(before, Txt("LOBY/gift/time"));
        Assert.False(Obj("LOBY/gift").GetComponent<Button>().interactable);
    }

    // The personal info panel, its links and the music switch; the game-issue links
    [Fact]
    public void InfoPanelShowsThePlayerAndOpensItsLinks()
    {
        Enter("info");
        Click("L/Info");
        // The panel shows the nickname stored in PlatformData, whatever the server gave the new
        // account.
        Is(PlatformData.instance.NICKNAME, "InfoSelect/PI/Name");
        Is("等級：10", "InfoSelect/PI/LV");
        Is("VIP等級：1", "InfoSelect/PI/VIP");
        // The info panel formats gold with separators, unlike the HUD's coin text.
        Is("1,001,000", "PI/GOLD/Text");
        // A new account starts with three mails: the two letters and the remittance read in
        // MailIsReadAndARemittanceTaken.
        Is("3", "MailBtn/Text");

        // One click sets the flag, the stored preference and the listener pause together, and
        // drives the button's animator to -1. The second click resumes the audio.
        Click("MusicOnOffBtn");
        Assert.False(PlatformData.instance.AudioPlayFlag);
        Assert.Equal(0, PlayerPrefs.GetInt("AUDIOPLAY_FLAG"));
        Assert.True(AudioListener.pause);
        Assert.Equal(-1, Obj("MusicOnOffBtn").GetComponent<Animator>().GetInteger("isOpen"));
        Click("MusicOnOffBtn");
        Assert.False(AudioListener.pause);

        Click("EventInfoBtn");
        Click("ContactServiceBtn");
        Click("GameIssueBtn");
        Click("GameIssue/NewsBtn");
        Click("GameIssue/GameCtrlRulesBtn");
        foreach (string url in new[] { "question", "service", "news", "gamerules" })
            Assert.True(Harness.Logged("[OpenURL] http://www.park.example/" + url), url);
    }

    // The profile save and its checks: a nickname-only save keeps the stored password; old password, repeat, length
    [Fact]
    public void EditorSavesNicknameAndPasswordWithItsChecks()
    {
        Enter("edit");
        Click("L/Info");
        Click("PI/icon/Image");
        Assert.True(Wait(() => Obj("nickname(Clone)/Button") != null));
        // serial is already raised by Enter, so each run's nickname differs from the account name.
        string nick = "新名" + serial;
        Type("nickname(Clone)/InputField", nick);
        Click("nickname(Clone)/Button");
        Assert.Equal("修改成功!", Box());
        Assert.True(Wait(() => PlatformData.instance.NICKNAME == nick));
        // With the password fields left empty, the save keeps the password Harness.Login typed
        // ("pw").
        Assert.Equal("pw", PlatformData.instance.playerPassword);
        CloseBox();

        Click("L/Info");
        Click("PI/icon/Image");
        Assert.True(Wait(() => Obj("nickname(Clone)/Button") != null));
        // Only the old-password field is filled, and it is checked before the new ones.
        Type("InputField (1)", "wrong");
        Click("nickname(Clone)/Button");
        Assert.Equal("舊密碼輸入錯誤!", Box());
        Type("InputField (1)", "pw");
        Type("InputField (2)", "new1");
        Type("InputField (3)", "new2");
        Click("nickname(Clone)/Button");
        // The new password and its repeat differ, so the save is refused before the nickname
        // length is checked.
        Assert.Equal("確認新密碼錯誤!", Box());
        Type("InputField (3)", "new1");
        // Together with the next try this bounds the nickname limit by byte count: 18 bytes are
        // refused and 16 are accepted.
        Type("nickname(Clone)/InputField", "一二三四五六");             // 18 bytes
        Click("nickname(Clone)/Button");
        Assert.Equal("輸入暱稱過長!", Box());
        Type("nickname(Clone)/InputField", "abcdefghijklmnop");          // 16 bytes
        Click("nickname(Clone)/Button");
        Assert.Equal("修改成功!", Box());
        Assert.Equal("new1", PlatformData.instance.playerPassword);
        // The server logs request 1051 with the new nickname and password, in that order.
        Assert.True(Wait(() => Harness.ServerSaid("<- 1051 [\"abcdefghijklmnop\", \"new1\"]")));
    }

    // Mail read one by one, then the remittance taken: the coins move
    [Fact]
    public void MailIsReadAndARemittanceTaken()
    {
        Enter("mail");
        Click("L/Info");
        Click("MailBtn");
        // Mails are shown one at a time, and MailConfirm moves on to the next.
        Assert.True(Wait(() => Txt("Mail/MailTxt") == "歡迎來到遊戲平台！祝您遊戲愉快。"));
        Click("MailConfirm");
        Assert.True(Wait(() => Txt("Mail/MailTxt") == "新手禮包已發送，請至遊戲中查看。"));
        Click("MailConfirm");
        Assert.Contains("5000", Shown("DrawCoin/contents"));
        Click("DrawCoin/drawCoin");
        // The remittance of 5,000 raises the coins from 1,001,000 to 1,006,000.
        Assert.True(Wait(() => Txt("BottonBG/coinTxt") == "1006000"));
        Click("MailBtn");
        // Once all mail is read, the box shows the no-new-mail text.
        Assert.Equal("目前沒有新的信件。", Shown("Mail/MailTxt"));
    }

    // Friends: search, friends, blacklist, delete; a refresh after a delete reloads the page shown
    [Fact]
    public void FriendsAreAddedBlacklistedDeletedAndPaged()
    {
        Enter("friend");
        Click("L/Info");
        Click("FriendBtn");
        Click("FriendSearch");
        Type("searchPlayer", "阿美");
        Click("searchBTN");
        // The search finds the player by nickname and shows its account.
        Assert.Equal("TS000003", Shown("FriendInfo/accout/Text"));
        Click("FriendInfo/addBad");
        // A blacklisted player is listed under the BadF tab, not among the friends.
        Click("BadF");
        Assert.Equal("阿美", Shown("Friend/List/Friend0/name"));
        Click("Friend/List/Friend0");
        Click("FriendInfo/delete");
        // Deleting empties the blacklist page at once.
        Assert.True(Wait(() => Obj("Friend/List/Friend0") == null));

        Click("GoodF");
        // 19 friends are added one by one. Each wait needs the new friend in PlatformData and the
        // row for min(n, 17) shown, so a page holds 17 rows: at n = 19 the wait still looks for
        // row 16, Friend16.
        for (int i = 0; i < 19; i++)
        {
            Type("AddPlayer", "buddy" + i);
            Click("AddPlayerBTN");
            int n = i + 1;
            Assert.True(Wait(() => PlatformData.instance.hasTheGoodFriend("buddy" + (n - 1)) && Obj("Friend/List/Friend" + (Math.Min(n, 17) - 1)) != null));
        }
        Click("Friend/PageDown");
        // Page two holds the last two friends, buddy17 and buddy18, so it has rows 0 and 1 and no
        // row 2.
        Assert.True(Wait(() => Txt("Friend/List/Friend1/name") == "buddy18" && Obj("Friend/List/Friend2") == null));
        Click("Friend/List/Friend0");
        Click("FriendInfo/delete");
        // Deleting buddy17 from page two drops a row at once.
        Assert.True(Wait(() => Obj("Friend/List/Friend1") == null));
        // The refresh after a delete reloads the page being shown. buddy18 moves up to row 0 and
        // PageUp is still there, so the view stays on page two.
        Harness.Run(1f);
        Is("buddy18", "Friend/List/Friend0/name");
        Assert.NotNull(Obj("Friend/PageUp"));
    }

    // The cat pot: prayer with a cat, the card, and the refusal without cats
    [Fact]
    public void CatPotPrayerUsesACat()
    {
        Enter("cat");
        Click("catbt");
        // A new account has three white cats. A pray with pray1 uses one of them.
        Assert.Equal("3", Shown("white_cat/value"));
        Assert.Matches(@"^\d{1,3}(,\d{3})+$", Txt("GameObject/current/value"));
        Click("cat_bg/GameObject/pray1");
        // The card's level is one of the five fortunes the card can show.
        Assert.Contains(Shown("card_win/card/level"), new[] { "大吉", "中吉", "小吉", "吉", "末吉" });
        Is("2", "white_cat/value");
        Click("card_win/Close");
        Assert.Null(Obj("card_win"));
        // pray3 uses a golden cat. After one pray none are left, so the second pray is refused
        // with the not-enough-cats message.
        Click("cat_bg/GameObject/pray3");
        Assert.True(Wait(() => Txt("golden_cat/value") == "0"));
        Click("cat_bg/GameObject/pray3");
        Assert.Equal("貓不足", Shown("Message/setInputmessage/Text"));
    }

    // The VIP panel: levels, log, a gift taken
    [Fact]
    public void VipPanelGivesTheGiftOfItsLevel()
    {
        string account = Enter("vip");
        Click("L/Info");
        Click("VIPBtn");
        // A new account is VIP level 1 with 300 of 600 experience, and the log records the 300
        // gained.
        Is("VIP01", "VIP_bg/VIPLevel/Level");
        Is("300/600", "VIP_bg/VIPLevel/Exp");
        Assert.True(Wait(() => (Txt("VIP_bg/Log1") ?? "").Contains("VIP經驗+300")));
        // Only the gift for the current VIP level can be taken, so gift1 shows a get button and
        // gift2 does not.
        Assert.True(Wait(() => Obj("gift1/get") != null && Obj("gift2/get") == null));
        Transform gift1 = Obj("gift1").transform;
        // Dragging 250 up scrolls gift1 off the top, and the wrapping list moves it below gift10.
        Harness.Screen.Drag("VIP_bg/ScrollRect", 0, 250);                  // the gifts scrolled off the top wrap round to the end
        Assert.True(Wait(() => gift1.localPosition.y < Obj("gift10").transform.localPosition.y));
        Click("gift1/get");
        // Gift 1 adds 1,000: from 1,001,000 to 1,002,000.
        Assert.True(Wait(() => Txt("BottonBG/coinTxt") == "1002000"));
        Click("VIP_bg/Close");
        Click("VIPBtn");
        // After reopening the panel, the log's second line records gift 1 and its get button is
        // gone.
        Assert.True(Wait(() => Txt("VIP_bg/Log2") != null && Txt("VIP_bg/Log2").Contains("VIP禮物1")));
        Assert.Null(Obj("gift1/get"));

        Click("VIP_bg/Close");                                      // a VIP-up in the same lobby: gift 2 works
        // The server command sets the account's level and then its VIP level, here level 10 and
        // VIP 3.
        Harness.Tell("level " + account + " 10 3");
        Assert.True(Wait(() => PlatformData.instance.VIPLV == "3"));
        Click("VIPBtn");
        Click("gift2/get");
        // Gift 2 adds 2,000: from 1,002,000 to 1,004,000.
        Assert.True(Wait(() => Txt("BottonBG/coinTxt") == "1004000"));
    }

    // Ranking pages: 25 rows are three pages; a game event of 4 rows pages without failing
    [Fact]
    public void RankingPagesEveryRowAndShortEvents()
    {
        Enter("rank");
        Click("ranking");
        Assert.Equal("1", Shown("rankList/0/rank"));
        Is("本周富豪榜", "Rank/title/Text");
        string self;                                                // the server's list ends in the player's own rank or -1
        // The engine log holds the server's ranking list. The text after its last ':' is the
        // player's own rank, or -1 when unranked.
        lock (Harness.Log) self = Harness.Log.Last(l => l.StartsWith("0:1,")).Split(':').Last();
        // An unranked player gets the no-rank mark and no self row; a ranked one gets their rank
        // in the self row.
        if (self == "-1") Assert.True(Obj("Image/norank") != null && Obj("Image/self") == null);
        else { Is(self, "Image/self/rank"); Assert.Null(Obj("Image/norank")); }
        Click("Image_list/PageDown");
        Click("Image_list/PageDown");
        // Two PageDowns from rank 1 reach rank 21, so a page holds ten rows. Page three shows
        // ranks 21 to 25 and leaves row 5 empty.
        Is("21", "rankList/0/rank");
        Is("25", "rankList/4/rank");
        Is("", "rankList/5/rank");
        Click("Image_list/PageDown");
        // PageDown on the last page wraps to the first, and PageUp on the first wraps to the last.
        Is("1", "rankList/0/rank");
        Click("Image_list/PageUp");
        Is("21", "rankList/0/rank");

        Click("game_Leaderboard");
        Is("本週拉霸王", "Rank/title/Text");
        Is("10,000", "rankList/0/bonus");
        // The title arrows switch between game events. The second event has four rows.
        Click("title/PageDown");
        Is("新手挑戰賽", "Rank/title/Text");
        Click("Image_list/PageUp");
        // The short event has one page, so PageUp stays on it; rows past the fourth are blank, and
        // the paging must log no out-of-range error.
        Is("1", "rankList/0/rank");
        Is("", "rankList/4/rank");
        Assert.False(Harness.Logged("ArgumentOutOfRangeException"));
        Click("Rank/Close");
        Assert.Null(Obj("Rank"));
    }

    // Serial number (length check, redeem) and invite code (own, entered, twice)
    [Fact]
    public void SerialAndInviteCodesAreRedeemedOnce()
    {
        Enter("serial");
        Click("L/Info");
        Click("EnternumberBtn");
        // Four characters are refused by the length check before any request is sent.
        Type("p01/InputField", "1234");
        Click("p01/Button");
        Assert.Equal("輸入的格式長度不正確", Box());
        CloseBox();
        Type("p01/InputField", "ABCDEFGHIJ0123456789XYZ");
        // The input field keeps only 20 of the 23 characters typed.
        Assert.Equal(20, Obj("p01/InputField").GetComponent<InputField>().text.Length);
        Click("p01/Button");
        Assert.Equal("領取成功。", Shown("Message/setInputmessage/Text"));
        // A redeemed serial closes the input view.
        Assert.Null(Obj("Entertain"));
        Click("Message/Close");

        Click("L/Info");
        Click("EnternumberBtn");
        Click("Entertaincode_btn");
        // The player's own invite code, read from the invite view, starts with "INV".
        string own = Txt("Text (3)/Image/Text (1)");
        Assert.StartsWith("INV", own);
        Type("Text (5)/InputField", own);
        Click("Text (5)/Button (2)");
        Assert.Equal("無法輸入自己的招待碼。", Shown("Message/setInputmessage/Text"));
        Click("Message/Close");
        Type("Text (5)/InputField", "INV000001");
        Click("Text (5)/Button (2)");
        // Another player's code adds 20,000: from 1,001,000 to 1,021,000.
        Assert.True(Wait(() => Txt("BottonBG/coinTxt") == "1021000"));
        // The same code entered a second time is refused.
        Click("Text (5)/Button (2)");
        Assert.Equal("已輸入過招待碼。", Shown("Message/setInputmessage/Text"));
    }

    // The rate-app prompt from an activity; the level-up share after the level rises
    [Fact]
    public void RatePromptAndLevelUpShare()
    {
        string account = Enter("share");
        Click("TopBG/activity_btn");
        Click("item(Clone)#1");
        Click("activity/Button2");                                  // 立即評價
        Click("evaluate/Button (2)");
        // The rate button opens the store page and stores Evaluated = 1; EntryViewsComeInOrder
        // relies on that to skip the prompt.
        Assert.True(Harness.Logged("[OpenURL] market://details?id=com.example.paradise.hd"));
        Assert.Equal(1, PlayerPrefs.GetInt("Evaluated"));
        Assert.True(Wait(() => Obj("evaluate") == null));

        // Only the level is given, so the VIP level is unchanged.
        Harness.Tell("level " + account + " 11");
        Assert.True(Wait(() => PlatformData.instance.LEVEL == "11"));
        Click("L/talk");                                            // closing the cash view goes on with the views
        Assert.Equal("11", Shown("level_up/star/Text"));
        // The share text carries the new level.
        Is("我在黃金樂園等級已達到11級了，快來樂園找我吧！", "level_up/bg2/Text");
        Click("level_up/Button (1)");
        Assert.True(Wait(() => Obj("level_up") == null));
    }

    // The in-app store list through P_IAP; the billing stand-in refuses the purchase
    [Fact]
    public void StoreListsItemsAndThePurchaseIsRefused()
    {
        Enter("store");
        Click("TopBG/activity_btn");
        Click("item(Clone)#4");
        // The first item is the first-purchase offer, as the title shows.
        Click("activity/Button");                                   // event 2|3: the cash view
        Is("100,000 金幣", "cash/cash_list/item0/name");
        Is("NT$150", "cash/cash_list/item1/price");
        Is("首購優惠!!限購一次!!", "cash/title/value");
        Click("cash_list/item0");
        Assert.True(Wait(() => Harness.Logged("購買失敗 : PaymentDeclined")));
        Assert.False(Harness.ServerSaid("<- 1000 [21001"));
        Is("1001000", "BottonBG/coinTxt");
        Click("cash/Close");
        Assert.Null(Obj("cash"));
    }

    /// <summary>
    /// Starts another built program from this run's configuration, with its standard input open for
    /// commands. Each standard output line is added to output under a lock on that list. The caller
    /// must kill or stop the process.
    /// </summary>
    static Process Run(string project, string args, List<string> output)
    {
        var p = Process.Start(new ProcessStartInfo("dotnet", "\"" + Harness.Dll(project) + "\" " + args)
        { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false });
        p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
        p.BeginOutputReadLine();
        return p;
    }

    // Chat between two hosts on one server: lobby line, whisper (unread count), friends,
    // and a private message from the friend-info view
    [Fact]
    public void ChatRunsBetweenTwoHosts()
    {
        // Player A is the engine in this process. Player B is a second host process on the same
        // server ports, driven through its standard input.
        Enter("chatA");
        string nickA = PlatformData.instance.NICKNAME;
        // This expects the server to name a new account with a fixed prefix and the last six
        // characters of its account: with serial 12 the account "lobchatB12" gives "hatB12" after
        // the prefix.
        string accountB = NewAccount("chatB"), nickB = "玩家" + accountB.Substring(accountB.Length - 6);
        var said = new List<string>();
        Process other = Run("example/Host", "--port " + Harness.Settings.Port + " --http " + Harness.Settings.HttpPort, said);
        // B answers "?" with a line starting "commands:". Counting those lines tells when B has
        // finished a batch.
        int Marks() { lock (said) return said.Count(l => l.StartsWith("commands:")); }
        bool Said(string text) { lock (said) return said.Any(l => l.Contains(text)); }
        // Waits up to 300 s of game time, because B runs its own frames in real time.
        void B(params string[] commands)                            // B runs them; its answer to "?" marks the end
        {
            int marks = Marks();
            foreach (string c in commands) other.StandardInput.WriteLine(c);
            other.StandardInput.WriteLine("?");
            other.StandardInput.Flush();
            Assert.True(Wait(() => Marks() > marks, 300f), string.Join("; ", commands));
        }
        // Asks B to print the path up to 600 times until its output holds the text, since B's
        // views appear only as its own frames run.
        void BShows(string path, string text) { for (int i = 0; i < 600 && !Said(text); i++) B("show " + path); Assert.True(Said(text), text); }
        try
        {
            // B prints its game table once read; only then are its login fields ready.
            Assert.True(Wait(() => Said("\"GameNo\""), 300f), "B read its tables");
            B("type accountInput " + accountB, "type passwordInput pw", "click loginBtn");
            BShows("Signin_bg", "Signin_bg/Close [button]");
            B("click Signin_bg/Close");
            BShows("activity", "activity/Close [button]");
            B("click activity/Close", "click L/talk", "type Inputbox/InputField 哈囉", "click send_btn");

            // A's unread counter goes up for B's line, because A's chat is closed.
            Assert.True(Wait(() => Txt("missMsgCount") == "1", 300f), "the lobby line arrived");
            BShows("talk/lobbyMsg", "你說:");                         // B's own line is back before B closes its chat
            B("click talk/Close");
            Click("L/talk");
            Is("[" + nickB + "]說:", "lobbyMsg/allMsg/ChatMsg(Clone)/name");
            Is("哈囉", "lobbyMsg/allMsg/ChatMsg(Clone)/msg");
            // Opening the chat clears the unread count.
            Is("", "missMsgCount");
            Click("lobbyMsg/allMsg/ChatMsg(Clone)");                 // reply in private to the speaker
            // Clicking a line selects its speaker as the private target.
            Is(nickB, "Friends_Button/Text");
            Type("Inputbox/InputField", "悄悄話");
            Click("send_btn");
            Assert.Equal("你對[" + nickB + "]密傳:", Shown("privateMsg/allMsg/ChatMsg(Clone)/name"));
            // B's counter shows A's whisper because B had closed its chat.
            BShows("PlayerUI/missMsgCount", "Lobby/PlayerUI/missMsgCount: 1");
            B("click L/talk");
            BShows("talk/lobbyMsg", "[" + nickA + "]對你密傳:");
            Click("Friends_Button");
            // A has no friends yet. AddFriendBtn on the selected speaker adds B's account.
            Assert.Equal("沒有好友", Shown("FriendList/noFriend"));
            Click("FriendListPanel");
            Click("AddFriendBtn");
            Assert.True(Wait(() => PlatformData.instance.hasTheGoodFriend(accountB)));
            Click("Friends_Button");
            Assert.Equal(nickB, Shown("FriendList/Grid/FriendBtn(Clone)/Text"));
            Assert.Null(Obj("FriendList/noFriend"));

            // B finds A by nickname and sends a message from the friend-info view.
            B("click L/Info", "click FriendBtn", "click FriendSearch", "type searchPlayer " + nickA, "click searchBTN");
            BShows("FriendInfo", "FriendInfo/message [button]");
            B("click FriendInfo/message", "type setInputmessage 晚上見", "click Message/OK");
            Assert.Equal("來自 [ " + nickB + " ] ", Shown("Lobby/Message/title", 300f));
            Is("晚上見", "Message/setInputmessage/Text");
            other.StandardInput.WriteLine("quit");
            other.StandardInput.Flush();
            // B must quit within 30 s; the finally block kills it if it is still running.
            Assert.True(other.WaitForExit(30000));
        }
        finally { if (!other.HasExited) other.Kill(); }
    }

    /// <summary>
    /// Like Shown, but with a longer limit for waits on the second host.
    /// </summary>
    static string Shown(string path, float seconds) { Assert.True(Wait(() => Obj(path) != null, seconds), path); return Txt(path); }

    // A tile starts its game (1007 -> 1005 -> its scene); the HUD serves the game's lobby and
    // main game (home, bet, spin, stop, auto, the figures); chat opened in the game after a bonus game
    // leaves the lobby's rate prompt for the return; home goes back and frees the lobby's buttons
    [Fact]
    public void TileStartsItsGameTheHudServesItAndHomeReturns()
    {
        Enter("game");
        // Clicking the tile sends 1007 with the game number, then loads the game's scene.
        Click("40");
        Assert.True(Wait(() => Application.loadedLevelName == "SH"));
        Assert.True(Harness.ServerSaid("<- 1007 [40, 0]"));
        Assert.Equal(40, PlatformData.instance.gameType);
        // The game link uses the server's port plus the game number, the same as the --g40 port
        // Harness.Server passes.
        Assert.Equal((int.Parse(Harness.Settings.Port) + 40).ToString(), PlatformData.instance.gamePort);
        Assert.Equal(P_GameCtrl.PlatformState.inGame, P_GameCtrl.instance.state);
        MachineState states = SHServerModel.inst._States;
        MachineBonus bonus = SHServerModel.inst._machineBonus;
        // Inside a game the HUD swaps the lobby's top bar for Home and the jackpot. The lobby
        // overlay and the disabled diary keep lobby buttons from being used.
        Assert.True(Wait(() => states.FSMState == "LobbyScene" && Obj("PlayerUI/Home") != null));
        Assert.NotNull(Obj("PlayerUI/JP"));
        Assert.Null(Obj("PlayerUI/TopBG"));
        Assert.NotNull(Obj("LOBY/disable"));
        Assert.False(Obj("Diarybtn").GetComponent<Button>().interactable);

        Click("LobbyAutopickBtn");
        Assert.True(Wait(() => states.FSMState == "MainGameScene"));
        // The machine number is shown as TableNo plus one.
        Is((bonus.TableNo + 1).ToString(), "machine_num/Text");
        Is("150", "totalbet/Txt");
        // The bet steps from 150 to 250 and back.
        Click("totalbet/up");
        Is("250", "totalbet/Txt");
        Click("totalbet/down");
        Is("150", "totalbet/Txt");
        Assert.True(Wait(() => bonus.RealLinkBonus > 0 && Txt("JP/JP0/Text") == bonus.RealLinkBonus.ToString("N0")));
        // The next spin's result is set before auto starts, so the first automatic spin loses.
        Harness.Next(40, "lose");
        Click("PLAY/AUTO");                                          // auto on, and it spins
        Assert.True(SHServerModel.inst._Auto.isAuto);
        Assert.True(Wait(() => states.FSMState == "OnRotate"));
        // Stopping ends both the spin and auto play. The coin text then matches the game's point
        // total, formatted with separators.
        Click("SPIN/Button_stop");                                   // stops the reels and the auto run
        Assert.True(Wait(() => states.FSMState == "OnSlotStop"));
        Assert.False(SHServerModel.inst._Auto.isAuto);
        Is(bonus.RealNowPoint.ToString("N0"), "BottonBG/coinTxt");

        // The "pick" result starts a bonus game. Its end can take longer, hence the 120 s wait.
        Harness.Next(40, "pick");                                    // a bonus game
        Click("PLAY/SPIN/Button");
        Assert.True(Wait(() => PlatformData.instance.isInbonusGame && states.FSMState == "OnSlotStop", 120f));
        Click("L/talk");
        // Opening and closing chat in the game leaves the bonus flag set for the lobby's rate
        // prompt.
        Click("talk/Close");
        Assert.True(PlatformData.instance.isInbonusGame);
        Click("PlayerUI/Home");
        // The first Home from the main game offers to keep the machine, with a countdown of 30.
        Assert.Equal("30", Shown("savemachine_vip/time/value"));
        Click("savemachine_vip/Keep");
        Assert.True(Wait(() => states.FSMState == "LobbyScene" && Obj("PlayerUI/Home") != null));
        // A second Home from the game's lobby leaves the game. The server logs 1010 with -1, and
        // the lobby's buttons work again.
        Click("PlayerUI/Home");
        Assert.True(Wait(() => Application.loadedLevelName == "Lobby" && Obj("Lobby/PlayerUI/TopBG") != null));
        Assert.True(Harness.ServerSaid("<- 1010 [-1]"));
        Assert.Null(Obj("LOBY/disable"));
        Assert.True(Obj("Diarybtn").GetComponent<Button>().interactable);
        // The kept bonus flag makes the returning lobby show the rate prompt.
        Assert.True(Wait(() => Obj("evaluate/closeButton") != null), "the rate prompt after a bonus game");
    }

    // Back from a game the lobby waits for fresh data (overlay gone, level drawn, the
    // level set meanwhile shared) and the game link is closed without the disconnect notice
    [Fact]
    public void ReturnFromAGameRefreshesTheLobbyAndClosesTheGameLink()
    {
        string account = Enter("back");
        Assert.True(Harness.EnterGame(47));
        Assert.True(Wait(() => Obj("LobbyAutopickBtn") != null));
        // Sets level 11 and VIP 2 while the player is in the game.
        Harness.Tell("level " + account + " 11 2");
        Harness.Tell("status");                                     // its answer: the level is set
        // The server's status answer holds a line for the account, which shows the level has been
        // set.
        Assert.True(Wait(() => Harness.ServerSaid(account + "] gold")));

        Click("PlayerUI/Home");
        Assert.True(Wait(() => Application.loadedLevelName == "Lobby" && Obj("Lobby/PlayerUI/TopBG") != null));
        Is("11", "BottonBG/LvTxt");
        // The VIP level view comes first, then the level view with 11.
        Assert.Equal("2", Shown("level_up/vip/Text"));
        Click("level_up/closeButton");
        Assert.True(Wait(() => Obj("level_up/star/Text") != null));
        Is("11", "level_up/star/Text");
        Assert.True(Wait(() => !P_GameCtrl.instance.loadingBar.gameObject.activeSelf));
        // The server logs the game link as closed, and the engine never logs the disconnect word
        // used in the notice below.
        Assert.True(Wait(() => Harness.ServerSaid(account + "] closed")));
        Assert.False(Harness.Logged("斷線"));
    }

    // The quit prompt, and the disconnect notice when the server goes away
    [Fact]
    public void QuitPromptAndDisconnectNotice()
    {
        Harness.Start();
        Harness.Run(1f);
        // Escape asks to quit. Closing the box with CloseX leaves no quit request.
        Input.Press(KeyCode.Escape);
        Harness.Run(0.1f);
        Assert.Equal("是否離開遊戲?", Box());
        Click("MessageBox/CloseX");
        Assert.Null(Box());
        Assert.False(Engine.QuitRequested);

        // A second server on ports 100 above the shared ones, so killing it leaves the other
        // tests' server running.
        int port = int.Parse(Harness.Settings.Port) + 100;
        var log = new List<string>();
        Process server = Run("stubs/GameServer", "--platform " + port + " --chat " + (port + 1) + " --http " + (port + 80) + " --g40 " + (port + 40)
            + " --g47 " + (port + 47) + " --g49 " + (port + 49) + " --g50 " + (port + 50), log);
        try
        {
            Engine.Reset();
            // A fresh engine pointed only at the second server's ports.
            Host.Scenes.Register(new Host.Settings { Port = port.ToString(), HttpPort = port + 80 });
            Engine.LoadScene("Login");
            // Waits up to 30 s of real time for the second server's HTTP listener before logging
            // in.
            for (int i = 0; i < 300 && !log.ToArray().Any(l => l.Contains("[http] listening")); i++) System.Threading.Thread.Sleep(100);
            Harness.Login(NewAccount("drop"));
            Assert.NotNull(Obj("Lobby"));
            server.Kill();
            // Once the server is gone the notice appears within 120 s of game time, and closing it
            // requests quit.
            Assert.True(Wait(() => Box() != null, 120f));
            Assert.Equal("網路斷線，請重新啟動遊戲。", Box());
            CloseBox();
            Assert.True(Engine.QuitRequested);
        }
        finally { if (!server.HasExited) server.Kill(); }
    }

    // ---- the rules the jobs rest on, on a lobby loaded without a server -------------------------

    /// <summary>The Login scene's tables read and the link up, not logged in: the server answers nothing.</summary>
    static void Connected()
    {
        // The link is opened directly with the login's IP and port, but no login is sent, so the
        // server has nothing to answer.
        Harness.Start();
        Assert.True(Harness.Ready());
        Network.instance.ConnectToServer(ServerModel.inst.ip, ServerModel.inst.port);
        Assert.True(Wait(() => Network.instance.isConnect));
    }

    /// <summary>The Lobby scene loaded with the given player data and sign-in days (no login).</summary>
    static P_Lobby OfflineLobby(string data, string signin = null)
    {
        Connected();
        // The player data is applied and marked as read, as a login would do.
        PlatformData.instance.updateData(data);
        PlatformData.instance.isPlayerInfo = true;
        // The sign-in days are split on '$'. Setting the check to 0 makes the lobby run its daily
        // sign-in.
        if (signin != null) { PlatformData.instance.dailySigninData = signin.Split('$'); PlatformData.instance.isCheckDailySingin = 0; }
        Engine.LoadScene("Lobby");
        // The lobby sets openActivityView when it starts its views. The half second lets the first
        // view open.
        Assert.True(Wait(() => PlatformData.instance.gameFlag.openActivityView && Obj("Lobby/PlayerUI") != null));
        Harness.Run(0.5f);
        return Obj("Lobby").GetComponent<P_Lobby>();
    }
    /// <summary>
    /// Tab-separated KEY=VALUE pairs, the form updateData reads. EXP 300 of NEXT_EXP 1000 shows as
    /// 30%.
    /// </summary>
    const string Player = "LEVEL=3\tVIPLV=0\tVIP=0\tEXP=300\tNEXT_EXP=1000\tGPOINT=5000\tNICKNAME=rule";

    [Fact]
    public void SignInCountsTheSignedDays()
    {
        // "1$2$3" plus 25 "$0" makes 28 days, with three signed. The third day is lit, the fourth
        // is not, and the circle fills to 3/28.
        OfflineLobby(Player, "1$2$3" + string.Concat(Enumerable.Repeat("$0", 25)));
        Assert.NotNull(Obj("DAY_list/2/light"));
        Assert.Null(Obj("DAY_list/3/light"));
        // The third day's reward is 1,200, against 1,000 on day one.
        Is("本日獲得:金幣1,200", "Signin_bg/Text_b");
        Assert.Equal("DAY3", Shown("youget_bg/Day"));
        Is("03", "Diarybtn/historyTxt");
        Assert.Equal(3 / 28f, Obj("Diary/circle").GetComponent<Image>().fillAmount);
        Assert.Equal(3, PlatformData.instance.dailySigninCount);
        // Showing the sign-in sets the check to 1.
        Assert.Equal(1, PlatformData.instance.isCheckDailySingin);
    }

    [Fact]
    public void GiftCountdownTicksToTheGift()
    {
        OfflineLobby(Player, "1$0");
        P_PlayerUI ui = P_GameCtrl.instance.playerUI;
        // 3661 seconds is 1 h 1 min 1 s, shown as "01:01:01". One second of frames later it reads
        // "01:01:00".
        ui.setGiftData("2$3661");
        Is("01:01:01", "LOBY/gift/time");
        Assert.Null(Obj("LOBY/gift/giftani"));
        Harness.Run(1.02f);
        Is("01:01:00", "LOBY/gift/time");
        // Two seconds are left. After 2.1 s the countdown is hidden and the animated gift can be
        // taken.
        ui.setGiftData("2$2");
        Harness.Run(2.1f);
        Assert.Null(Obj("LOBY/gift/time"));
        Assert.NotNull(Obj("LOBY/gift/giftani"));
        Assert.True(Obj("LOBY/gift").GetComponent<Button>().interactable);
        // "0$0" shows the day text instead, with the button disabled.
        ui.setGiftData("0$0");
        Assert.Null(Obj("LOBY/gift/giftani"));
        Assert.NotNull(Obj("LOBY/gift/day"));
        Assert.False(Obj("LOBY/gift").GetComponent<Button>().interactable);
    }

    [Fact]
    public void TilesLockBelowTheirLevel()
    {
        OfflineLobby(Player, "1$0");
        // At level 3, game 49 is open and game 50 is locked, showing its level 5 and no play-now
        // mark.
        Assert.Null(Obj("49/LOCK"));
        Assert.NotNull(Obj("50/LOCK"));
        Assert.Null(Obj("50/PLAYNOW"));
        Is("5", "50/LEVEL/Text");
        Assert.False(Obj("50").GetComponent<Button>().interactable);
        // The test expects -1 for level 99.
        Assert.Equal(-1, PlatformData.instance.gamescene.isOpenGameWithLv(99));
        PlatformData.instance.updateData("LEVEL=5");
        // updateData alone does not unlock the tile; checkPlayerEvent redraws the tiles for level
        // 5.
        P_GameCtrl.instance.checkPlayerEvent();
        Assert.Null(Obj("50/LOCK"));
        Assert.True(Obj("50").GetComponent<Button>().interactable);
    }

    [Fact]
    public void UpdateDataSetsNamedFieldsAndKeepsTheOldValues()
    {
        OfflineLobby(Player, "1$0");
        Harness.Run(2f);
        // The previous values are kept in the OLD fields. An unknown key is ignored, and a value
        // is cut at its next '=', so "a=b" gives "a".
        PlatformData.instance.updateData("GPOINT=8000\tLEVEL=4\tNOSUCH=1\tNICKNAME=a=b");
        PlatformData data = PlatformData.instance;
        Assert.Equal("5000", data.OLDGPOINT);
        Assert.Equal("3", data.OLDLEVEL);
        // VIPLV is not in this update, so the OLD field holds the Player value, "0".
        Assert.Equal("0", data.OLDVIPLEVEL);
        Assert.Equal("8000", data.GPOINT);
        Assert.Equal("4", data.LEVEL);
        Assert.Equal("a", data.NICKNAME);
        // The HUD takes a while to redraw the coins, hence the two seconds.
        Harness.Run(2f);
        Is("8000", "BottonBG/coinTxt");
    }

    [Fact]
    public void HudWaitsForLatePlayerData()
    {
        Connected();
        // The lobby loads with no player data yet, only a single sign-in entry.
        PlatformData.instance.dailySigninData = new[] { "0" };
        Engine.LoadScene("Lobby");
        Assert.True(Wait(() => Obj("Lobby/PlayerUI") != null));
        Harness.Run(0.5f);
        // Data that arrives after the lobby has started still reaches the HUD: level 3 and 30%.
        PlatformData.instance.updateData(Player);
        PlatformData.instance.isPlayerInfo = true;
        Harness.Run(1f);
        Is("3", "BottonBG/LvTxt");
        Is("30%", "BottonBG/Energy/Text");
    }

    [Fact]
    public void EntryViewsComeInOrder()
    {
        P_Lobby lobby = OfflineLobby(Player, "1$0");
        Assert.NotNull(Obj("Signin_bg"));
        Assert.Null(Obj("activity"));
        // The chain starts with the daily view.
        Assert.Equal(P_Lobby.OpenViewStatus.daily, lobby.viewStatus);
        Click("Signin_bg/Close");
        Assert.True(Wait(() => Obj("activity") != null));
        // A level change while the activity view is open does not add a level view to the chain.
        PlatformData.instance.updateData("LEVEL=4\tVIPLV=1");
        Click("activity/Close");
        Assert.Equal(P_Lobby.OpenViewStatus.none, lobby.viewStatus);
        Assert.False(PlatformData.instance.isSinginFlag);
        Assert.Null(Obj("level_up"));                               // the chain ends on the level it saw

        // Setting the old levels below the current ones and the bonus flag gives openViews three
        // views, in order.
        PlatformData.instance.OLDLEVEL = "3";
        PlatformData.instance.OLDVIPLEVEL = "0";
        PlatformData.instance.isInbonusGame = true;
        lobby.openViews();
        Assert.True(Wait(() => Obj("evaluate/closeButton") != null));    // after a bonus: rate the app
        Click("evaluate/closeButton");
        Assert.Equal("1", Shown("level_up/vip/Text"));                  // then the VIP level
        Click("level_up/closeButton");
        Assert.True(Wait(() => Obj("level_up/star/Text") != null));     // then the level
        Is("4", "level_up/star/Text");
        Click("level_up/closeButton");
        Harness.Run(0.5f);
        Assert.Null(Obj("level_up"));

        PlatformData.instance.isInbonusGame = true;                     // rated today: no prompt
        lobby.openViews();
        // Evaluated is still 1 from the earlier rating, so no prompt opens. openViews still clears
        // the bonus flag.
        Harness.Run(0.5f);
        Assert.Null(Obj("evaluate"));
        Assert.False(PlatformData.instance.isInbonusGame);
    }
}
