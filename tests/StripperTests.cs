// Game 47 (STRIPPER, scene "MainGameScene"): its jobs played through the program
// (login, the lobby tile, the game's own buttons, the stand-in server's `next 47 MODE`), then the
// rules they rest on and the faults mended on the way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using S = STRIPPER;

public class StripperTests
{
    static S.ServerModel SM { get { return S.ServerModel.inst; } }
    static S.MachineBonus MB { get { return SM._machineBonus; } }
    static string State { get { return SM._States.FSMState; } }
    static GameObject Go(string path) { return GameObject.Find(path); }
    static string Txt(string path) { return Go(path).GetComponent<Text>().text; }
    /// <summary>
    /// Fails with the object's name when the harness finds nothing to click under it.
    /// </summary>
    static void Click(string name) { Assert.True(Harness.Screen.Click(name), name); }

    static void ToLobby(string account)
    {
        Harness.Start();
        Harness.Login(account);
        Assert.True(Harness.EnterGame(47));
        // Waits up to 30 seconds for the game's model, the lobby state and the first machine tile,
        // then runs 0.2 s more.
        Assert.True(Harness.Until(() => S.ServerModel.inst != null && State == "LobbyScene" && Go("LobbyMachine0") != null, 30f));
        Harness.Run(0.2f);
    }

    static void ToTable(string account, int table)
    {
        ToLobby(account);
        // Tiles are numbered from 0 while the game shows them from 1: tile 21 appears as table 22.
        Click("LobbyMachine" + table);
        InGame();
    }

    /// <summary>Waits for the main game and a frame more (its buttons start listening in Start).</summary>
    static void InGame(Func<bool> also = null)
    {
        Assert.True(Harness.Until(() => State == "MainGameScene" && (also == null || also())));
        Harness.Run(0.2f);
    }

    /// <summary>Asks the server for the next result and presses the HUD's spin button.</summary>
    static void Spin(string mode)
    {
        // A null mode presses spin without queuing a result first.
        if (mode != null) Harness.Next(47, mode);
        Click("SPIN/Button");
        // The click alone puts the FSM in OnRotate, before any answer from the server.
        Assert.Equal("OnRotate", State);
    }

    /// <summary>
    /// Becomes true once every reel has a strip, which the tests take as the sign that the spin's
    /// result has been applied.
    /// </summary>
    static bool ResultIn() { return S.Model.inst._ReelList.All(r => r.RandomReel.Length > 0); }

    /// <summary>The fields of the last frame the server logged as "TAG -> cmd [...]": the A(...) lists, then the numbers.</summary>
    static List<long[]> Sent(string tag, int cmd)
    {
        string line = null;
        // Polls the server log until a line for this tag and command appears.
        Assert.True(Harness.Until(() => (line = Harness.ServerLine(tag + "] -> " + cmd + " [")) != null));
        // Skips " -> ", the command's digits and " [" (6 characters plus the command's length) and
        // drops the closing bracket, leaving only the field list.
        string body = line.Substring(line.IndexOf(" -> " + cmd + " [") + 6 + cmd.ToString().Length).TrimEnd(']');
        var parts = new List<long[]>();
        // The regex takes a whole A(...) or IA(...) list as one match, so its numbers are not read
        // again as separate fields. A body "A(3:4,5,6), -7" yields {4,5,6} then {-7}: the part up
        // to the last colon and any "..." entries are dropped.
        foreach (var p in System.Text.RegularExpressions.Regex.Matches(body, @"I?A\(([^)]*)\)|-?\d+").Cast<System.Text.RegularExpressions.Match>())
            parts.Add(p.Groups[1].Success ? p.Groups[1].Value.Split(':').Last().Split(',').Where(x => x.Trim() != "...").Select(x => long.Parse(x)).ToArray()
                                          : new[] { long.Parse(p.Value) });
        return parts;
    }

    // Start-up and login, the pushes, the machine lobby, paging, the info panel and
    // back to the platform lobby, all through the lobby's own buttons (STRIPPER.buttonEvent).
    [Fact]
    public void LobbyStartsPagesShowsInfoAndLeaves()
    {
        ToLobby("g47lobby");
        // "<-" lines are what the server received: the login 1001, then 1002, then a 1009 whose
        // first two values are 0.
        Assert.True(Harness.ServerSaid("g47lobby] <- 1001 [\"G") && Harness.ServerSaid("g47lobby] <- 1002 []") && Harness.ServerSaid("g47lobby] <- 1009 [0, 0,"));
        Assert.True(Harness.Until(() => S.Network.inst.loadingYet && !P_GameCtrl.instance.loadingBar.gameObject.activeSelf));
        Assert.Equal(1f, P_GameCtrl.instance.loadingBar.bar.fillAmount);

        Assert.Equal("g47lobby", SM._playerInfo.ID);
        Assert.Equal("g47lobby", SM._InitGame.ID);
        // The game's point display starts from the player's PPOINT.
        Assert.Equal(long.Parse(SM._playerInfo.PPOINT), MB.NowPoint);
        Assert.Equal(new[] { 2, 5, 10, 20, 40, 80, 100, 300, 600 }, SM._BetTypes);     // VIP 1: 100 x bet <= 100,000
        Assert.Equal(2, SM._playerItem.KeepCount);
        Assert.Equal(1, SM._playerItem.SuperKeepCount);
        // At start every pool has a positive real value and no count-up pending, its shown value
        // being equal.
        Assert.True(MB.LinkBonusPool.All(p => p.Real > 0 && p.Show == p.Real));
        // Meter JP3 shows the pool at index 2, formatted by pipe.GetStringFromNumber.
        Assert.Equal(pipe.GetStringFromNumber(MB.LinkBonusPool[2].Show), Txt("PlayerUI/JP/JP3/Text"));
        Assert.Equal(pipe.GetStringFromNumber(MB.NowPoint), Txt("PlayerUI/BottonBG/coinTxt"));

        Assert.Equal("8", Txt("LobbyMachine7/NO"));                                     // table 7: someone plays
        Assert.True(Go("LobbyMachine7/Occupied") != null && Go("LobbyMachine0/Occupied") == null && Go("LobbyMachine0/Hold") == null);

        Click("LobbyPageNextBtn");
        // Pages hold 30 tiles: the next page starts at tile 30, shown as 31.
        Assert.True(Harness.Until(() => Go("LobbyMachine30") != null));
        Assert.Equal("31", Txt("LobbyMachine30/NO"));
        // LobbyPageLastBtn steps back one page, so from page 2 it returns to the first.
        Click("LobbyPageLastBtn");
        Assert.True(Harness.Until(() => Go("LobbyMachine0") != null));
        Click("LobbyPageLastBtn");                                                       // wraps to the last of 4 pages
        Assert.True(Harness.Until(() => Go("LobbyMachine90") != null));
        Assert.Equal("120", Txt("LobbyMachine119/NO"));
        // Paging asks the server again with 1009, and at least one request carries 1 as its second
        // value.
        Assert.True(Harness.ServerSaid("g47lobby] <- 1009 [0, 1,"));

        Click("LobbyInfoBtn");
        Assert.True(Harness.Until(() => Go("AlertParent/Embed_Panel_Info") != null, 2f));
        Click("Embed_Panel_Info/BTN_Close");
        Assert.True(Harness.Until(() => !S.Alert.inst.isInfo() && Go("Alert/BG") == null, 2f));

        Click("LobbyExitBtn");
        // Leaving the machine lobby loads the platform's Lobby scene.
        Assert.True(Harness.Until(() => Application.loadedLevelName == "Lobby" && Go("Lobby")?.GetComponent<P_Lobby>() != null));
    }

    // A taken, a full and a locked table, keeping a table and being asked about it, leaving
    // without keeping, auto-pick.
    [Fact]
    public void TablesAreChosenKeptLeftAndAutoPicked()
    {
        ToLobby("g47tables");
        Click("LobbyMachine17");
        // Tile 17 is taken, so a confirm box with that title opens, and BTN_0 closes it.
        Assert.True(Harness.Until(() => Go("Embed_Panel_ConfirmBox/H1") != null && Txt("Embed_Panel_ConfirmBox/H1") == "機台有人"));
        Click("Embed_Panel_ConfirmBox/BTN_0");
        Assert.True(Harness.Until(() => Go("Embed_Panel_ConfirmBox") == null, 2f));
        Click("LobbyMachine29");
        // Tile 29 is full and gets a title of its own.
        Assert.True(Harness.Until(() => Go("Embed_Panel_ConfirmBox/H1") != null && Txt("Embed_Panel_ConfirmBox/H1") == "座位已滿"));

        Click("LobbyMachine13");                                                        // password 1234
        Assert.True(Harness.Until(() => Go("Embed_Panel_TablePW") != null));
        Assert.True(Harness.Screen.Type("Password/InputField", "1234"));
        Click("ConfirmExit");
        InGame();
        // The entry request 1010 carries 0, the tile index 13 and the typed password, logged under
        // the table's tag.
        Assert.True(Harness.ServerSaid("g47tables t13] <- 1010 [0, 13, \"1234\"]"));
        Assert.Equal("14", Txt("PlayerUI/BottonBG/PLAY/machine_num/Text"));

        Click("MainGameExitBtn");
        Assert.True(Harness.Until(() => Go("savemachine_vip/Keep") != null, 3f));
        Click("savemachine_vip/Keep");
        Assert.True(Harness.Until(() => State == "LobbyScene" && Go("LobbyMachine13/Hold") != null));
        Assert.True(Harness.ServerSaid("g47tables] <- 1011 [1,"));
        // The hold timer may have ticked once before the check, so either 0:30 or 0:29 is
        // accepted.
        Assert.Matches("^0:(29|30)$", Txt("LobbyMachine13/Hold/Time"));

        Click("LobbyMachine11");                                                        // "you keep table 14"
        Assert.True(Harness.Until(() => Go("Embed_Panel_ConfirmBox/H1") != null && Txt("Embed_Panel_ConfirmBox/H1") == "你有保留的機台"));
        // The question names both tables by their shown numbers: 14 for tile 13 and 12 for tile
        // 11.
        Assert.Equal("你已經保留了第 14 號機台，確定要前往第 12 號機台嗎？", Txt("Embed_Panel_ConfirmBox/P/Span"));
        Click("Embed_Panel_ConfirmBox/BTN_1");
        // BTN_1 accepts, and the game opens on tile 11 after the server gets 1015 with 1, 0 and
        // 11.
        InGame(() => MB.TableNo == 11);
        Assert.True(Harness.ServerSaid("g47tables t11] <- 1015 [1, 0, 11]"));

        Click("MainGameExitBtn");
        Assert.True(Harness.Until(() => Go("savemachine_vip/NoKeep") != null, 3f));
        Click("savemachine_vip/NoKeep");
        Assert.True(Harness.Until(() => State == "LobbyScene" && Go("LobbyMachine11") != null));
        // Leaving with NoKeep sends 1011 with 0 first, where Keep sent 1.
        Assert.True(Harness.ServerSaid("g47tables] <- 1011 [0,"));

        Click("LobbyAutopickBtn");
        Assert.True(Harness.Until(() => State == "MainGameScene"));
        // Auto-pick sends 1010 with -1 for the table and an empty password. The table it lands on
        // is read back from TableNo to build the tag.
        Assert.True(Harness.ServerSaid("g47tables t" + MB.TableNo + "] <- 1010 [0, -1, \"\"]"));
    }

    // The table, the bets, a spin with its reels (BarNo mapping, steps, strips), Stop,
    // a small win (lines, prize animation, count-up, carousel) and a big win (count board).
    [Fact]
    public void BetsSpinsStopAndShowsTheResult()
    {
        ToTable("g47play", 21);
        Assert.Equal("22", Txt("PlayerUI/BottonBG/PLAY/machine_num/Text"));
        Assert.Null(Go("Lobby"));
        Click("MainGameBetsplusBtn");
        // Each total is 100 times the line bet from _BetTypes. Plus reaches 5 (500); stepping
        // below the first wraps to 600 (60000); stepping above the last wraps back to 2 (200).
        Assert.Equal(500, MB.TotalBet);
        Assert.Equal("500", Txt("PlayerUI/BottonBG/PLAY/totalbet/Txt"));
        Click("totalbet/down");
        Click("MainGameBetsBetsMinusBtn");                                               // from the first to the last
        Assert.Equal(60000, MB.TotalBet);
        Click("totalbet/up");                                                            // from the last to the first
        Click("MaxBets");
        // MaxBets jumps straight to the highest line bet, 600.
        Assert.Equal(600, MB.LineBet);
        Click("totalbet/up");
        Assert.Equal(200, MB.TotalBet);

        long before = MB.RealNowPoint;
        Spin("lose");
        // The stake leaves the displayed points at once, before the result comes back.
        Assert.Equal(before - 200, MB.NowPoint);
        Assert.True(Harness.Until(ResultIn));
        var r = Sent("g47play t21", 1026);
        // Field 0 of the 1026 reply is the BarNo list: 15 symbols, row by row from the top, with
        // cell row*5 + reel.
        int[] bar = r[0].Select(x => (int)x).ToArray();
        var reels = S.Model.inst._ReelList;
        int[] steps = Enumerable.Range(0, 5).Select(i => reels[i].RandomReel.Length).ToArray();
        Func<int, int, int> count = (sym, upTo) => Enumerable.Range(0, 15).Count(i => i % 5 < upTo && bar[i] == sym);
        for (int i = 0; i < 5; i++)
        {
            int jp = Enumerable.Range(0, 15).Count(c => c % 5 < i && bar[c] == 9);
            bool bonus = i == 4 && new[] { 0, 2 }.All(k => Enumerable.Range(0, 3).Any(row => bar[row * 5 + k] == 10));
            // Each reel spins 5 steps more than the one before, from 10 on reel 1 to 30 on reel 5.
            // It adds 42 when it is reel 5 with symbol 10 on reels 1 and 3, and another 42 when
            // two or more 9s lie on the reels before it. Reel 5 with that bonus gives 30 + 42 =
            // 72; reel 4 after two 9s gives 25 + 42 = 67.
            Assert.Equal(10 + 5 * i + (bonus ? 42 : 0) + (jp >= 2 ? 42 : 0), steps[i]);
            // The last three strip entries are the result column read bottom to top, so each reel
            // comes to rest on the server's symbols.
            Assert.Equal(new[] { bar[10 + i], bar[5 + i], bar[i] }, reels[i].RandomReel.Skip(steps[i] - 3));
            int[] strip = new[] { new[] { 10 }, new int[0], new[] { 9, 10 }, new[] { 9 }, new[] { 9, 10 } }[i];
            // The filler before them uses only symbols below 8, plus 10 on reel 1, 9 and 10 on
            // reels 3 and 5, 9 on reel 4, and nothing more on reel 2.
            Assert.All(reels[i].RandomReel.Take(steps[i] - 3), s => Assert.True(s < 8 || strip.Contains(s)));
        }
        Assert.True(Harness.Until(() => State == "OnSlotStop", 20f));
        for (int i = 0; i < 5; i++)
            for (int row = 0; row < 3; row++)                                            // BarNo row 0 = top
            {
                Assert.Equal(bar[row * 5 + i], (int)reels[i].ServerReel[2 - row]);
                // ServerReel holds the column bottom-up from index 0, and Reel holds the same
                // symbols one index higher.
                Assert.Equal(reels[i].ServerReel[2 - row], reels[i].Reel[3 - row]);
                Assert.Equal(S.Game_Item.inst.showImage[bar[row * 5 + i]], S.Game_Item.inst.allSymbol[i, 3 - row].GetComponent<Image>().sprite);
            }
        // The next-to-last field of the reply is the real balance after the spin.
        Assert.Equal(r[r.Count - 2][0], MB.RealNowPoint);

        Spin("lose");                                                                    // Stop: at most 5 steps left
        Assert.True(Harness.Until(() => SM._States.SpinState == 2));
        Click("SPIN/Button_stop");
        Assert.True(SM._States.SlotRotateTime.All(t => t <= 5));
        Assert.True(Harness.Until(() => State == "OnSlotStop", 10f));
        bar = Sent("g47play t21", 1026)[0].Select(x => (int)x).ToArray();
        // The shortened spin still lands on the server's symbols, where cell c belongs to reel c %
        // 5, row c / 5.
        Assert.True(Enumerable.Range(0, 15).All(c => (int)reels[c % 5].Reel[3 - c / 5] == bar[c]));

        Spin("smallwin");
        Assert.True(Harness.Until(() => State == "OnSlotShow", 20f));
        r = Sent("g47play t21", 1026);
        var lines = Go("Lines").transform;
        var won = S.Model.inst._WinLine;
        Assert.Contains(won, w => w.isWinLine);
        for (int l = 0; l < 100; l++)                                                    // pay-line cells agree with the server
        {
            // A pay line is drawn only when it has winning cells.
            Assert.Equal(won[l].LineCount > 0, lines.GetChild(l).gameObject.activeSelf);
            for (int c = 0; c < won[l].LineCount; c++)
            {
                // Type gives each line's row on every reel, counted from 1. The symbol there must
                // be the line's symbol or 8, and its cell must hold a prize animation.
                int row = S.Model.inst._WinLineType[l].Type[c] - 1, sym = (int)r[0][row * 5 + c];
                Assert.True(sym == won[l].LineSymbols || sym == 8);
                Assert.True(Go("Prizes/Reel" + c + "/" + (2 - row)).transform.childCount > 0);
            }
        }
        Assert.True(Go("SlotRun/Panel/Win_Mask") != null);
        Assert.True(Harness.Until(() => SM._States.isCarousel && State == "OnSlotStop", 10f));
        // The win counts up to field 4 of the reply by the end of the first showing of the lines.
        Assert.True(Harness.Until(() => SM._States.WinLineShowTimes == 1 && MB.WinPoint == r[4][0], 250f));
        // Field 5 is the balance the display ends on.
        Assert.Equal(r[5][0], MB.NowPoint);
        Assert.True(Harness.Until(() => Txt("PlayerUI/BottonBG/PLAY/WIN/Text") == pipe.GetStringFromNumber(r[4][0]), 1f));
        Assert.True(Harness.Until(() => SM._States.isCarousel, 5f));                       // the carousel goes round again

        Spin("bigwin");
        Assert.False(SM._States.isCarousel);
        Assert.True(Harness.Until(() => SM._States.isCountBoard, 30f));
        long win = Sent("g47play t21", 1026)[4][0];
        // A win of at least 20 times the 200 stake (4000) gets MegaWin, otherwise BigWin; a big
        // win is at least 8 times (1600). For example, 3000 shows BigWin and 5000 shows MegaWin.
        string board = win >= 20 * 200 ? "MegaWin" : "BigWin";
        Assert.True(win >= 8 * 200);
        Assert.True(Go("InFocus/Count_" + board) != null && Go("SlotRun/Mask") != null);
        Assert.EndsWith("/asset/Movie/" + board + ".mp4", Go("InFocus/Count_" + board + "/Movie").GetComponent<MediaPlayerCtrl>().m_strFileName);
        // The board counts up to the win written with thousands separators.
        Assert.True(Harness.Until(() => Txt("InFocus/Count_" + board + "/Text") == win.ToString("N0"), 6f));
        Assert.True(Harness.Until(() => State == "OnSlotStop", 15f));
        Assert.Null(Go("InFocus/Count_" + board));
        // Once the board has closed, the displayed balance has caught up with the real one.
        Assert.Equal(MB.RealNowPoint, MB.NowPoint);
    }

    // The auto count (+ and -, 1000 = endless) and N spins from one press.
    [Fact]
    public void AutoSpinPlaysTheChosenCount()
    {
        ToTable("g47auto", 22);
        // 1000 presses of plus reach the top of the count.
        for (int i = 0; i < 1000; i++) Click("MainGameDepositPlusBtn");
        Assert.True(SM._Auto.isAuto);
        Assert.Equal(1000, SM._Auto.AutoSpinTimes);
        Click("MainGameDepositMinusBtn");
        // One step down from 1000 turns endless play off.
        Assert.False(SM._Auto.isAuto);
        while (SM._Auto.AutoSpinTimes > 3) Click("MainGameDepositMinusBtn");

        int told = 0;
        Func<int> spins = () => Harness.ServerCount("g47auto t22] <- 1012");
        // Each time the server has seen one more 1012, another result is queued, so every auto
        // spin finds an answer. watch always returns false and only feeds the queue while Until
        // polls.
        Func<bool> watch = () => { if (spins() > told) { told++; Harness.Next(47, "lose"); } return false; };
        Spin("lose");
        // Ends when three spins have gone out, the reels have stopped and auto play is over.
        Assert.True(Harness.Until(() => watch() || (spins() >= 3 && State == "OnSlotStop" && !SM._Auto.isAutoAndPlay), 60f));
        Assert.Equal(3, spins());
        // The count has run down to 0 with the last spin.
        Assert.Equal(0, SM._Auto.AutoSpinTimes);
        Assert.Equal("OnSlotStop", State);
    }

    // Bonus on reels 1 and 3 holds reel 5 back with its box; the
    // Super Spin opening, five free spins, the board, and the close (the opening is not played again).
    [Fact]
    public void SuperSpinPlaysItsFreeSpinsAndCloses()
    {
        ToTable("g47super", 24);
        Spin("superspin");
        Assert.True(Harness.Until(ResultIn));
        // The bonus on reels 1 and 3 lengthens reel 5's strip from 30 to 72, as in the spin test.
        Assert.Equal(72, S.Model.inst._ReelList[4].RandomReel.Length);
        Assert.True(Harness.Until(() => Go("STRIPPER/BonusPrize") != null, 10f));           // reel 1 stops on a bonus
        Assert.True(Harness.Until(() => Go("Boxes/Reel4/2").transform.childCount > 0, 10f));
        var visual = Go("InFocus/EFF_SuperSpin").transform.GetChild(0);
        var banner = Go("LinkBonusBanner").GetComponent<RectTransform>();
        Assert.True(Harness.Until(() => visual.gameObject.activeSelf, 30f));
        // The opening raises the banner from 280 to 480, and the close checked below returns it.
        Assert.True(Harness.Until(() => Go("InFocus/SuperSpin") != null && banner.anchoredPosition.y == 480f, 6f));
        // The free spins count from 0, and the first one's result is already in.
        Assert.True(Harness.Until(() => Go("FreeSpinUI") != null && SM._States.FreeSpinTime == 0 && ResultIn(), 5f));
        var free = S.Model.inst._ReelList;
        Assert.Equal(new[] { 48, 48, 72, 72, 72 }, free.Select(x => x.RandomReel.Length));
        // Reels 1 and 2 share their first 45 symbols, so the giant symbol turns on both alike.
        Assert.Equal(free[0].RandomReel.Take(45), free[1].RandomReel.Take(45));          // reels 1-2: one giant
        Assert.Equal(5, S.Model.inst._FreeSpin.Count);
        // The fifth free spin is number 4.
        Assert.True(Harness.Until(() => SM._States.FreeSpinTime == 4, 60f));
        Assert.True(Harness.Until(() => State == "OnSlotStop", 60f));
        // After the free spins, the real balance matches field 5 of the 1027 reply.
        Assert.Equal(Sent("g47super t24", 1027)[5][0], MB.RealNowPoint);
        Assert.True(Harness.Until(() => Go("InFocus/SuperSpin") == null && banner.anchoredPosition.y == 280f
            && !visual.gameObject.activeSelf && Go("FreeSpinUI") == null, 10f));
    }

    // Reel 5 all wild fades in its big wild, which walks over the
    // reels, leaves big wilds on the burst reels and goes; then the lines.
    [Fact]
    public void WildBurstWalksTheBigWild()
    {
        ToTable("g47wild", 25);
        Spin("wildburst");
        Assert.True(Harness.Until(() => State == "OnSlotShow", 20f));
        // Field 6 of the 1026 reply less 30 is a bit mask of the reels among 1 to 4 that burst.
        // For example, 37 gives 7, bursting reels 1, 2 and 3 but not reel 4.
        int mask = (int)Sent("g47wild t25", 1026)[6][0] - 30;
        Assert.Equal(S.WinModeDef.WildBurst, S.Model.inst.WinMode);
        Assert.True(S.Model.inst.WildBurst);
        Assert.True(Go("InFocus/EFF_WildBrust").transform.GetChild(0).gameObject.activeSelf);
        var fade = Go("BigPics/Reel4").GetComponentInChildren<FadeIn>();
        // Reel 5's big wild fades in fully before the walk.
        Assert.True(Harness.Until(() => fade.GetComponent<CanvasGroup>().alpha == 1f, 3f));
        Assert.True(Harness.Until(() => S.View.inst.WildClone != null, 10f));
        var clone = S.View.inst.WildClone;
        // The walking clone is gone once the walk ends, and only then are the burst reels checked.
        Assert.True(Harness.Until(() => clone == null, 15f));
        for (int reel = 0; reel < 4; reel++)
        {
            bool burst = (mask & (1 << reel)) != 0;
            Assert.Equal(burst, Go("BigPics/Reel" + reel).transform.childCount > 0);
            // A burst reel holds a big wild, and all its cells have turned wild.
            if (burst) Assert.All(S.Model.inst._ReelList[reel].RealReel, p => Assert.Equal(S.PrizeNo.Wild, p));
        }
        Assert.True(Harness.Until(() => State == "OnSlotStop", 15f));
        Assert.False(Go("InFocus/EFF_WildBrust").transform.GetChild(0).gameObject.activeSelf);
        Spin("lose");                                                                   // the big wilds scroll off and go
        Assert.True(Harness.Until(() => Enumerable.Range(0, 5).All(r => Go("BigPics/Reel" + r).transform.childCount == 0), 20f));
    }

    // Jackpots on reels 3 and 4 hold reel 5 back with its box; jackpot 1 opens the flop game; the cards play the drama ending on
    // JP1's third match; the jackpot board counts the pool that 1031 gave.
    [Fact]
    public void JackpotPlaysTheFlopGame()
    {
        ToTable("g47jp", 26);
        Spin("jpline");
        Assert.True(Harness.Until(ResultIn));
        Assert.Equal(72, S.Model.inst._ReelList[4].RandomReel.Length);                  // 2+ jackpots before reel 5
        Assert.True(Harness.Until(() => Go("STRIPPER/JP_Prize") != null, 10f));
        Assert.True(Harness.Until(() => Go("Boxes/Reel4/2").transform.childCount > 0, 10f));
        long balance = 0;
        // Keeps the highest displayed balance seen until the flop game opens.
        Assert.True(Harness.Until(() => (balance = Math.Max(balance, MB.NowPoint)) > 0 && Go("JackpotGame") != null, 30f));
        // Field 1 of the 1031 push is the jackpot won.
        long jp = Sent("g47jp t26", 1031)[1][0];
        Assert.Equal(jp, MB.MyJP_WinPoint);
        Assert.Equal(MB.RealNowPoint - jp, balance);                    // the line's win counted in, the jackpot not before the flop
        Harness.Run(0.3f);
        var cards = Go("JackpotGame").GetComponent<S.FlopGamePrefabs>().Cards;
        var shown = new List<int>();
        // Clicks the cards in order while they can be clicked, recording which of the three faces
        // (child 0, 1 or 2) each one shows. The game must end on the third match of face 0.
        foreach (var card in cards.TakeWhile(c => c.interactable))
        {
            ExecuteEvents.Click(card.gameObject);
            shown.Add(Enumerable.Range(0, 3).Single(j => card.transform.GetChild(j).gameObject.activeSelf));
        }
        Assert.Equal(0, shown.Last());
        Assert.Equal(3, shown.Count(j => j == 0));
        // The jackpot board counts up to the amount from 1031.
        Assert.True(Harness.Until(() => Go("InFocus/Count_Jackpot/Text") != null && Txt("InFocus/Count_Jackpot/Text") == jp.ToString("N0"), 6f));
        Assert.EndsWith("/asset/Movie/Jackpot.mp4", Go("Count_Jackpot/Movie").GetComponent<MediaPlayerCtrl>().m_strFileName);
        Assert.True(Harness.Until(() => State == "OnSlotStop", 10f));
        Assert.Null(Go("JackpotGame"));
        // Once the flop game has gone, the jackpot is included in the displayed balance.
        Assert.Equal(MB.RealNowPoint, MB.NowPoint);
    }

    // The marquee shows the XML messages, an award (1001) comes in yellow, also when the
    // queue is empty; the pool meters follow the pushes; a spin on a link the server dropped brings the
    // disconnect box.
    [Fact]
    public void MetersMarqueeAwardsAndDisconnect()
    {
        ToTable("g47msg", 28);
        var xml = System.Xml.Linq.XDocument.Load(Path.Combine(Harness.Settings.Assets, "game_client", "in_game_marquee.xml")).Root.Elements().Select(e => e.Value).ToList();
        // Each message in the XML list has to appear in turn, each one within 30 seconds.
        foreach (var m in xml) Assert.True(Harness.Until(() => Txt("Marquee/LedMessageText") == m, 30f));
        Assert.True(Harness.Until(() => Txt("Marquee/LedMessageText") == "", 5f));          // all shown: an award comes alone
        Harness.Tell("msg 恭喜 測試員 贏得 1,000,000 金幣！");
        Assert.True(Harness.Until(() => Txt("Marquee/LedMessageText") == "恭喜 測試員 贏得 1,000,000 金幣！"));
        // An award from the server shows in yellow.
        Assert.Equal(Color.yellow, Go("Marquee/LedMessageText").GetComponent<Text>().color);

        long real = MB.LinkBonusPool[0].Real;
        Spin("lose");
        Assert.True(Harness.Until(() => MB.LinkBonusPool[0].Real > real));
        // After the push, the pool's Last keeps the value it had before.
        Assert.Equal(real, MB.LinkBonusPool[0].Last);
        // The shown value counts up to the new real value, and JP1's meter displays it.
        Assert.True(Harness.Until(() => MB.LinkBonusPool[0].Show == MB.LinkBonusPool[0].Real
            && Txt("PlayerUI/JP/JP1/Text") == pipe.GetStringFromNumber(MB.LinkBonusPool[0].Real), 5f));

        Harness.Tell("drop 47");
        Assert.True(Harness.ServerCounted("g47msg t28] closed", 1));
        Assert.True(Harness.Until(() => Go("SPIN/Button") != null));
        Click("SPIN/Button");                                           // its 1012 and the next ping go on a closed link
        // The next press finds the link closed and brings up the disconnect box.
        Assert.True(Harness.Until(() => Go("Embed_Panel_ConfirmBox/H1") != null && Txt("Embed_Panel_ConfirmBox/H1") == "你斷線了"));
        Assert.False(Harness.Logged("SocketException"));                 // the failed send is the disconnect, not a throw
    }

    // NoNetwork (inspector) mode: no loading bar, "]" opens the game, leaving skips the server;
    // the Delete key's test event, "[" spins without asking the server.
    [Fact]
    public void NoNetworkModeAndDebugKeys()
    {
        // NoNetwork is set only for start-up and cleared in finally, so a failure here leaves
        // later tests running with the server.
        Harness.NoNetwork = "47";
        try { ToLobby("g47nonet"); }
        finally { Harness.NoNetwork = ""; }
        // No loading progress is made, and the Loading object stays until the game opens.
        Assert.Equal(0, S.Network.inst._LoadingPa);
        Assert.NotNull(Go("Loading"));
        Input.Press(KeyCode.RightBracket);
        Assert.True(Harness.Until(() => State == "MainGameScene", 2f));
        Assert.Null(Go("Loading"));
        Spin("lose");
        Assert.True(Harness.Until(() => State == "OnSlotStop", 20f));
        Click("MainGameExitBtn");
        Assert.True(Harness.Until(() => Go("savemachine_vip/Keep") != null, 3f));
        Click("savemachine_vip/Keep");
        Assert.True(Harness.Until(() => State == "LobbyScene", 2f));
        // Keep sends no 1011 in this mode, with or without a table tag.
        Assert.False(Harness.ServerSaid("g47nonet] <- 1011") || Harness.ServerSaid("g47nonet t0] <- 1011"));

        // Logging is on only for the Delete key check and is switched off again in finally.
        Debuger.EnableLog = true;
        try
        {
            Input.Press(KeyCode.Delete);
            Assert.True(Harness.Until(() => Harness.Logged("有回應"), 1f));
        }
        finally { Debuger.EnableLog = false; }
        Input.Press(KeyCode.RightBracket);
        Assert.True(Harness.Until(() => State == "MainGameScene", 2f));
        Input.Press(KeyCode.LeftBracket);
        Assert.True(Harness.Until(() => State == "OnRotate", 1f));
    }

    // No spin while the description is open, nor without the bet in hand
    // (the no-money box).
    [Fact]
    public void NoSpinUnderTheInfoPanelOrWithoutTheBet()
    {
        ToTable("g47poor", 20);
        Click("MainGameDescriptionBtn");
        Assert.True(Harness.Until(() => S.Alert.inst.isInfo(), 2f));
        Click("SPIN/Button");
        // With the description open, the spin button leaves the game in MainGameScene.
        Assert.Equal("MainGameScene", State);
        Click("Embed_Panel_Info/BTN_Close");
        Assert.True(Harness.Until(() => !S.Alert.inst.isInfo(), 2f));
        // A balance of 199 falls short of the stake, so the press opens the no-money box instead
        // of spinning.
        MB.RealNowPoint = 199;
        Click("SPIN/Button");
        Assert.Equal("MainGameScene", State);
        Assert.True(Harness.Until(() => Go("Embed_Panel_ConfirmBox/H1") != null && Txt("Embed_Panel_ConfirmBox/H1") == "金幣不夠", 3f));
        Harness.Run(1f);
        // Neither refused press sent a spin request to the server.
        Assert.False(Harness.ServerSaid("g47poor t20] <- 1012"));
    }
}
