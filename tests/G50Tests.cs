/*
 * Drives game 50 from login through its lobby and main game, then checks its rules by passing
 * made-up server results straight to Control. The job tests use the screen helpers: Click fails
 * the test when the harness reports a failed click, Wait polls a state and then runs one more 0.1
 * s frame, and Sent counts the send-marker log lines for a command. Table enters the lobby and
 * auto-picks a table, Spin starts a round and RoundOver waits for isGamePlayine to clear. The rule
 * tests encode steps as "step=pos,type/..." joined by '#', and wins as "step=point=pos,type/..."
 * with ';' between lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace G50Area
{
using G50;

/// <summary>Game 50 (G50): each job played from the Login scene against the stand-in server, then its rules.</summary>
public class G50Tests
{
    /// <summary>
    /// Txt and Shown both go through Obj, so Txt gives null instead of throwing when nothing
    /// matches, and Shown is true only while Find returns an object.
    /// </summary>
    static GameObject Obj(string pathEnd) { return Harness.Find(pathEnd); }
    static string Txt(string pathEnd) { var g = Obj(pathEnd); return g == null ? null : g.GetComponent<Text>().text; }
    static bool Shown(string pathEnd) { return Obj(pathEnd) != null; }
    /// <summary>
    /// The clicked name is the assertion message, so a button that can't be clicked fails here
    /// instead of a later wait timing out.
    /// </summary>
    static void Click(string name) { Assert.True(Harness.Screen.Click(name), name); }
    /// <summary>Waits for a state, then a frame more: what just appeared binds its buttons in Start.</summary>
    static void Wait(System.Func<bool> state, float seconds = 60) { Assert.True(Harness.Until(state, seconds)); Harness.Run(0.1f); }
    /// <summary>
    /// Read on every use, so these always reflect the current model and main-game instance.
    /// </summary>
    static MachineBonus Bonus { get { return G50ServerModel.inst._machineBonus; } }
    static G50MainGameUI UI { get { return G50MainGame.instance.mainGameUI; } }
    /// <summary>
    /// The count is taken under the log's lock, and EndsWith lets the line carry any prefix. Tests
    /// take Sent(1012) before and after an action to count the spin requests it caused.
    /// </summary>
    static int Sent(int cmd) { lock (Harness.Log) return Harness.Log.Count(l => l.EndsWith("送出的  cmmd_num  :" + cmd)); }
    /// <summary>
    /// Invariant grouping, e.g. 7500 -&gt; "7,500", so expected coin and jackpot texts don't depend
    /// on the machine's culture.
    /// </summary>
    static string N(long v) { return v.ToString("N0", System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>
    /// Ready once the first table's number reads "1", which also means the table list has arrived.
    /// </summary>
    static void G50Lobby(string account)
    {
        Harness.Start();
        Harness.Login(account);
        Assert.True(Harness.EnterGame(50));
        Wait(() => Txt("Table/LobbyMachine0/NO") == "1");
    }

    /// <summary>The G50 lobby, then a table picked by the server (auto-pick).</summary>
    static void Table(string account)
    {
        G50Lobby(account);
        Click("LobbyAutopickBtn");
        // The wait needs the instance as well as the scene name, because UI dereferences
        // G50MainGame.instance.
        Wait(() => G50FakeSceneMgr.instance.sceneName == "MainGame" && G50MainGame.instance != null);
    }

    static void Spin(string mode)
    {
        // A null mode skips choosing the next outcome, so the server plays whatever it would
        // anyway.
        if (mode != null) Harness.Next(50, mode);
        Click("PLAY/SPIN/Button");
        // Spin returns as soon as the round has started, which lets callers check mid-round state
        // before calling RoundOver.
        Wait(() => G50MainGame.instance.isGamePlayine);
    }

    /// <summary>
    /// Returns the result instead of asserting so callers can assert with context; the 300 s
    /// default covers long cascades and bonus games.
    /// </summary>
    static bool RoundOver(float seconds = 300) { return Harness.Until(() => !G50MainGame.instance.isGamePlayine, seconds); }

    /// <summary>
    /// The "Point" values are boxed ints, and unboxing one straight to long would throw
    /// InvalidCastException, so each is unboxed to int first.
    /// </summary>
    static long Points(Dictionary<int, Dictionary<string, object>> steps) { return steps.Values.Sum(s => (long)(int)s["Point"]); }

    /// <summary>The bears standing in a board's cells (slot children not destroyed), by position.</summary>
    static string[] Board(GameObject[] slots)
    {
        // Each cell's entry joins the texts of the objects parented to that slot with "+": an
        // empty cell gives "" and two bears give something like "Pink+Blue".
        return slots.Select(s => string.Join("+", Engine.Objects.Where(g => g.transform.parent == s.transform).Select(g => g.GetComponent<Text>().text))).ToArray();
    }

    // ---- jobs ------------------------------------------------------------------------------------

    [Fact]
    public void LobbyShowsThirtyTablesAPageAndTheRules()
    {
        G50Lobby("g50lobby");                                            // connect, 1001, player info, 1014
        Assert.True(G50Network.instance.loadingYet);
        Assert.Equal("LobbyScene", G50ServerModel.inst._States.FSMState);
        // Thirty tables a page gives three pages here.
        Assert.Equal("1/3", Txt("PageTxt"));                              // the page count
        Assert.Equal("30", Txt("Table/LobbyMachine29/NO"));
        Assert.True(Shown("LobbyMachine7/Occupied"));                     // the server's taken table
        Assert.False(Shown("LobbyMachine28/Occupied") || Shown("LobbyMachine28/Hold") || Shown("LobbyMachine7/Name"));
        Assert.Equal(N(Bonus.LinkBonus), P_GameCtrl.instance.playerUI.transform.Find("JP/JP0/Text").GetComponent<Text>().text);

        // Going back from page 1 wraps to page 3, whose first table is number 61.
        Click("LobbyPageLastBtn");                                        // page 1 back wraps to the last page
        Wait(() => Txt("PageTxt") == "3/3");
        Assert.Equal("61", Txt("Table/LobbyMachine60/NO"));
        Click("LobbyPageNextBtn");
        Wait(() => Txt("PageTxt") == "1/3" && Txt("Table/LobbyMachine0/NO") == "1");

        Click("LobbyInfoBtn");                                            // the info panel
        Wait(() => Shown("Embed_Panel_Info/Page/Page1"));
        Click("Embed_Panel_Info/RightBtn");
        Assert.True(Shown("Page/Page2") && !Shown("Page/Page1"));
        // From page 4 RightBtn wraps to page 1 and lights its marker, and LeftBtn from page 1
        // wraps back to page 4.
        Click("PageNum/4");
        Click("Embed_Panel_Info/RightBtn");
        Assert.True(Shown("Page/Page1") && Shown("PageNum/1/Light"));
        Click("Embed_Panel_Info/LeftBtn");
        Assert.True(Shown("Page/Page4"));
        Click("Embed_Panel_Info/CloseBtn");
        Harness.Run(0.1f);
        Assert.False(Shown("Embed_Panel_Info"));
    }

    [Fact]
    public void TablesAskForThePasswordRefuseWhenTakenOrFullAndOfferTheKeptOne()
    {
        G50Lobby("g50tables");
        Click("LobbyMachine7");                                           // someone plays there
        Wait(() => Shown("Embed_Panel_ConfirmBox/TablePlaying"));
        Click("Embed_Panel_ConfirmBox/CloseBtn");
        Click("LobbyMachine29");                                          // full: only the confirm button
        Wait(() => Shown("Embed_Panel_ConfirmBox/TableFull"));
        Assert.False(Shown("Embed_Panel_ConfirmBox/CancelExit"));
        Click("Embed_Panel_ConfirmBox/ConfirmExit");

        Click("LobbyMachine3");                                           // password 1234
        Wait(() => Shown("Embed_Panel_TablePw"));
        Harness.Screen.Type("Password/InputField", "9999");
        Click("Embed_Panel_TablePw/ConfirmExit");
        // A wrong password leaves the panel open for another try.
        Wait(() => Shown("Embed_Panel_TablePw"));                        // wrong: asked again
        Harness.Screen.Type("Password/InputField", "1234");
        Click("Embed_Panel_TablePw/ConfirmExit");
        Wait(() => G50FakeSceneMgr.instance.sceneName == "MainGame");
        Wait(() => Txt("machine_num/Text") == "4");

        Click("PlayerUI/Home");                                           // leave and keep the table
        Wait(() => Shown("savemachine_vip/Keep"));
        Click("savemachine_vip/Keep");
        Wait(() => G50FakeSceneMgr.instance.sceneName == "Lobby" && Shown("LobbyMachine3/Hold"));
        // Just after keeping, the hold countdown starts with "0:".
        Assert.StartsWith("0:", Txt("LobbyMachine3/Hold/Time"));

        Click("LobbyMachine28");                                           // 1027: back to the kept table, or the new one
        Wait(() => Shown("Embed_Panel_IntoTable"));
        Assert.Equal("4", Txt("Embed_Panel_IntoTable/machineTxt"));
        // Cancel refuses the kept table 4 and sits at the one clicked; LobbyMachine28 is shown as
        // 29 because numbers are index + 1.
        Click("Embed_Panel_IntoTable/CancelExit");
        Wait(() => G50FakeSceneMgr.instance.sceneName == "MainGame" && Txt("machine_num/Text") == "29");
    }

    [Fact]
    public void TheLobbyOpensWebPagesAsksBeforeQuittingAndGoesBackToThePlatform()
    {
        G50Lobby("g50web");
        Click("LobbyRaceBtn");                                            // 1017 -> 1030 token
        // The token comes back from the server, so the web page only opens after a round trip and
        // needs the wait.
        Wait(() => Harness.Logged("[OpenURL] https://web.gameportal.example/game/ssc.php?token=W"));
        Click("LobbyRankBtn");
        Click("LobbyPayBtn");
        // Both pages are checked only by fragments of the logged links.
        Assert.True(Harness.Logged("type=rank&game=50") && Harness.Logged("value/value_online.php"));

        Click("LobbyExitBtn");                                            // quit, asked first
        Assert.True(Shown("Embed_Panel_ConfirmBox/Exit"));
        Click("Embed_Panel_ConfirmBox/CancelExit");
        Assert.False(Engine.QuitRequested);
        Click("LobbyExitBtn");
        Click("Embed_Panel_ConfirmBox/ConfirmExit");
        Assert.True(Engine.QuitRequested);

        Click("PlayerUI/Home");                                           // home: back to the platform lobby
        Wait(() => Application.loadedLevelName == "Lobby" && GameObject.Find("Lobby") != null);
    }

    [Fact]
    public void ASpinBetsCascadesCountsTheWinAndSettlesTheBalance()
    {
        Table("g50spin");                                                 // a table the server picks
        // Table numbers on screen are the zero-based TableNo plus one.
        Assert.Equal((Bonus.TableNo + 1).ToString(), Txt("machine_num/Text"));
        Assert.Equal("200", Txt("totalbet/Txt"));
        Assert.Equal("40", Txt("PayTable/Pinkx3"));                       // 0.2 x 200
        Click("totalbet/up");                                             // the bet steps up
        Assert.Equal("500", Txt("totalbet/Txt"));
        // At a 500 bet, Purplex6 pays 7,500, i.e. 15 x the bet.
        Assert.Equal("7,500", Txt("PayTable/Purplex6"));
        Click("Buttons/MainGameBetsBetsMinusBtn");
        // 500 minus gives 200, and stepping down from the lowest bet wraps to the top, 100,000;
        // stepping up from there wraps back to 200.
        Click("totalbet/down");                                           // wraps to the VIP 1 limit
        Assert.Equal("100,000", Txt("totalbet/Txt"));
        Click("totalbet/up");
        Assert.Equal("200", Txt("totalbet/Txt"));
        Assert.True(Harness.Screen.Hover("Buttons/MainGameBetsplusBtn"));   // the bet tooltip while the pointer rests
        Assert.Equal(Model.inst.BetStringA, Txt("Tooltip/Text"));

        long before = Bonus.NowPoint;
        long pool = Bonus.RealLinkBonus;
        Spin("cascade");                                                  // 1012 [200] -> 1024
        Assert.False(Shown("Tooltip"));                                   // the pointer left for the spin button
        // The bet is taken off the coin text before the result is counted: before - 200.
        Wait(() => Txt("BottonBG/coinTxt") == N(before - 200));   // the bet off at once
        Wait(() => UI.LineContainer.transform.childCount > 0);   // connectors
        // Each connector is placed on a cell's anchored position.
        var slots = UI.slotList.Select(s => ((RectTransform)s.transform).anchoredPosition).ToList();
        foreach (Transform line in UI.LineContainer.transform)
            Assert.Contains(((RectTransform)line).anchoredPosition, slots);
        Wait(() => Shown("NormalCombo/BoomNum"));
        Assert.True(RoundOver());
        // The round's win is the sum of the step points, and the WIN text, the model and the
        // balance must all agree with it.
        long win = Points(G50MainGame.instance.WinSymbolDict);
        Assert.True(G50MainGame.instance.WinSymbolDict.Count >= 2 && win > 0);
        Assert.Equal(win.ToString(), Txt("WIN/Text"));                     // counted up by G50WinLineCount
        Assert.Equal(win, Bonus.WinPoint);                                // the main-game win reaches the model
        Assert.Equal(before - 200 + win, Bonus.NowPoint);
        Wait(() => Txt("BottonBG/coinTxt") == N(Bonus.NowPoint));
        // Each cell holds exactly one bear after the refills: none empty, none doubled.
        Assert.All(Board(UI.slotList), b => Assert.DoesNotContain("+", b));   // one bear a cell, all refilled
        Assert.DoesNotContain("", Board(UI.slotList));
        // The server raises the pool after the spin, and the jackpot text must follow the new
        // value.
        Wait(() => Bonus.RealLinkBonus > pool && Txt("MainGame/JackPotText") == N(Bonus.RealLinkBonus));   // the pool follows the server
    }

    [Fact]
    public void TheBonusGameCollectsColoursAndPaysTheJackpot()
    {
        Table("g50jp");
        long before = Bonus.NowPoint;
        Spin("jackpot");                                                  // the bonus game and its jackpot
        Wait(() => Shown("MainGame/BonusGameAnim"), 120);
        Wait(() => Shown("MainGame/BonusGameJackPot") && Shown("Board/BearMask"), 30);
        Assert.False(Shown("MainGame/NormalJackPot"));
        Assert.False(Shown("MainGame/BonusGameAnim"));                      // hid itself at its clip's end
        Wait(() => Board(UI.BonusSlotList).Any(b => b != ""));
        Wait(() => Shown("BonusGameJackPot/JackPotDraw"), 120);
        Wait(() => Shown("MainGame/JackPotWinAnim"), 60);
        long jp = Bonus.MyJP_WinPoint;
        Assert.True(jp > 0);
        Wait(() => Txt("JackPotWinAnim/Text") == jp.ToString());
        var hud = UI.BonusGameJackPot.transform.GetChild(0);
        // Five distinct colour sprites in the collection HUD mean all five colours were gathered.
        Assert.Equal(5, Enumerable.Range(0, 5).Select(i => hud.GetChild(i).GetComponent<Image>().sprite.name).Distinct().Count());
        bool banner = false;                                              // a win banner after the bonus
        // The banner flag is ORed on every poll because a banner can come and go between polls;
        // the wait ends only after the bonus jackpot board has closed.
        Wait(() => (banner |= Shown("MainGame/GameOver") || Shown("BigWinAnim/Text") || Shown("MegaWinAnim/Text")) && !Shown("MainGame/BonusGameJackPot"), 120);
        Assert.True(RoundOver());
        Assert.True(Shown("MainGame/NormalJackPot") && !Shown("Board/BearMask"));
        long mainWin = Points(G50MainGame.instance.WinSymbolDict), bonusWin = Points(G50MainGame.instance.BonusWinSymbolDict);
        // The WIN text adds the jackpot, while WinPoint holds only the main-game and bonus-game
        // wins.
        Assert.Equal((mainWin + bonusWin + jp).ToString(), Txt("WIN/Text"));
        Assert.Equal(mainWin + Bonus.BonusGame_WinPoint, Bonus.WinPoint);
        Assert.Equal(before - 200 + mainWin + bonusWin + jp, Bonus.NowPoint);
    }

    [Fact]
    public void ABigMainGameWinShowsItsBanner()
    {
        Table("g50bigwin");
        Spin("bigwin");                                                   // a big win
        Wait(() => Shown("BigWinAnim/Text"), 200);
        long win = Points(G50MainGame.instance.WinSymbolDict);
        Wait(() => Txt("BigWinAnim/Text") == win.ToString());
        Assert.True(RoundOver());
        Assert.False(Shown("BigWinAnim"));
    }

    [Fact]
    public void AutoSpinRunsItsCountOrUntilStopped()
    {
        Table("g50auto");                                                 // auto spin
        Click("Buttons/MainGameDepositPlusBtn");
        Click("Buttons/MainGameDepositPlusBtn");
        Click("Buttons/MainGameDepositMinusBtn");
        Click("Buttons/MainGameDepositPlusBtn");
        // The four presses net to an auto count of 2.
        Assert.Equal(2, G50ServerModel.inst._Auto.AutoSpinTimes);
        int sent = Sent(1012);
        Spin("lose");
        // Exactly two spins go out, and ten quiet seconds prove no third one follows.
        Wait(() => Sent(1012) == sent + 2 && !G50MainGame.instance.isGamePlayine, 200);
        Harness.Run(10f);
        Assert.Equal(sent + 2, Sent(1012));

        Click("Buttons/Auto");                                            // on until the stop button
        // Auto keeps spinning without clicks, so at least two more requests arrive; after the
        // stop, the count stays put once the round ends.
        Wait(() => Sent(1012) >= sent + 4, 200);
        Click("Buttons/MainGameStopBtn");
        Assert.False(G50ServerModel.inst._Auto.isAuto);
        Assert.True(RoundOver());
        int total = Sent(1012);
        Harness.Run(10f);
        Assert.Equal(total, Sent(1012));
    }

    [Fact]
    public void TheTableShowsTheBonusHistoryTheMarqueeAndMutes()
    {
        Table("g50board");
        // The bonus history arrives on entering the table: H0 reads 12 and H6 reads 9.
        Wait(() => Txt("History/H0") == "12");        // 1029 on entering
        Assert.Equal("9", Txt("History/H6"));
        Assert.Equal("0", Txt("MainGame/LastBonusText"));
        var led = UI.GetComponentInChildren<LedMessage>();                // the XML messages, then an award
        Wait(() => led.LedMessageText.text.Length > 0);
        Assert.Contains(led.LedMessageText.text, G50ServerModel.inst._ServerMessage.XmlMessages);
        Harness.Tell("msg 恭喜測試玩家");
        Wait(() => led.LedMessageText.text == "恭喜測試玩家", 60);
        // A pushed award message replaces the XML messages and is drawn in yellow.
        Assert.Equal(Color.yellow, led.LedMessageText.color);

        Click("MuteBtn");                                                 // sound off, then on
        Assert.False(Model.inst.isSound);
        Assert.True(Shown("MuteBtn/audioOff") && !Shown("MuteBtn/audioOn"));
        Wait(() => AudioListener.pause);
        Click("MuteBtn");
        Assert.True(Model.inst.isSound && !AudioListener.pause);
    }

    [Fact]
    public void LeavingIsRefusedMidSpinThenReturnsToTheLobbyAndADroppedLinkIsReported()
    {
        Table("g50leave");
        Spin("cascade");                                                  // a round under way
        Click("Buttons/MainGameExitBtn");
        // Mid-round the exit button only warns, and confirming dismisses the warning while the
        // round plays on.
        Assert.True(Shown("Embed_Panel_ConfirmBox/StopBetnExit"));
        Click("Embed_Panel_ConfirmBox/ConfirmExit");
        Assert.True(RoundOver());
        Click("PlayerUI/Home");
        Wait(() => Shown("savemachine_vip/NoKeep"));
        Click("savemachine_vip/NoKeep");
        // Leaving without keeping returns to the lobby's first page.
        Wait(() => G50FakeSceneMgr.instance.sceneName == "Lobby" && Txt("PageTxt") == "1/3");
        Assert.Equal("LobbyScene", G50ServerModel.inst._States.FSMState);

        Harness.Tell("drop 50");                                          // the server drops the link
        Wait(() => Shown("Embed_Panel_ConfirmBox/Disconnected"), 90);
        Click("Embed_Panel_ConfirmBox/CloseBtn");
        Assert.True(Engine.QuitRequested);
    }

    // ---- rules -----------------------------------------------------------------------------------

    static string AllCells(System.Func<int, int> type) { return string.Join("/", Enumerable.Range(0, 36).Select(p => p + "," + type(p))); }

    [Fact]
    public void CellsAreRowTimesSixPlusColumnAndTheFirstPairPicksTheConnector()
    {
        // The call below feeds one step whose cells are types p % 5 and four winning lines of
        // three cells each: row 0, column 0, the diagonal 7-14-21 and the anti-diagonal 11-16-21.
        Table("g50cells");
        // lines: row 0 (step 1), column 0 (6), diagonal 7 -> 21 (7), anti-diagonal 11 -> 21 (5)
        Control.inst.S2C_RunBAR_Inner(160, Bonus.NowPoint, 0, 0, "0=" + AllCells(p => p % 5),
            "0=160=0,1/1,1/2,1;0,2/6,2/12,2;7,3/14,3/21,3;11,4/16,4/21,4");
        // Twelve connectors: each three-cell line gives two joining pieces plus an end marker.
        Wait(() => UI.LineContainer.transform.childCount == 12);
        var lines = UI.LineContainer.transform.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "") + "@" + ((RectTransform)t).anchoredPosition).ToList();
        // Cell p sits at column p % 6 and row p / 6, 110 units apart, centred on 0. For example, p
        // = 7 is column 1, row 1, giving (-165, 165).
        string At(int p) { return "@" + new Vector2(p % 6 * 110 - 275, 275 - p / 6 * 110); }
        // The connector shape comes from the first pair's step: 1 gives "-", 6 "|", 7 "\" and 5
        // "/". The last cell gets "o", and cell 21 appears twice because two lines end there.
        Assert.Equal(new[] { "Line-" + At(0), "Line-" + At(1), "Lineo" + At(2), "Line|" + At(0), "Line|" + At(6), "Lineo" + At(12),
            "Line\\" + At(7), "Line\\" + At(14), "Lineo" + At(21), "Line/" + At(11), "Line/" + At(16), "Lineo" + At(21) }, lines);
        Assert.Equal("Orange", Board(UI.slotList)[33]);                    // pos 33 = row 5, column 3: type 33 % 5
        Assert.True(RoundOver());
        // The refill types come from the line's cells: row 0 was type 1, Green, and cell 12 type
        // 2, Blue.
        Assert.Equal(new[] { "Green", "Green", "Green" }, Board(UI.slotList).Take(3));   // refilled from the line's cells
        Assert.Equal("Blue", Board(UI.slotList)[12]);
        Assert.Equal("Orange", Board(UI.slotList)[21]);                     // in two lines: bursts once, the first line refills it
    }

    [Fact]
    public void BearsAgeEachStepThoseAgedPastThreeBurstAndNewSymbolRefillsThemFromStepTwo()
    {
        Table("g50age");
        // Step k's line is cells 6k, 6k+1 and 6k+2, and step k refills those cells with type k +
        // 1.
        var lines = new[] { 0, 6, 12 };                                   // step k clears row k: cells 6k..6k+2
        string Refill(int k, int t) { return string.Join("/", Enumerable.Range(6 * k, 3).Select(p => p + "," + t)); }
        var aged = Enumerable.Range(0, 36).Where(p => p % 6 > 2 || p > 14).ToList();   // never in a line
        // Step 0 starts all cells as type 0, step 1's new symbols are all type 5, and key 3 gives
        // the aged cells type 4.
        Control.inst.S2C_RunBAR_Inner(120, Bonus.NowPoint, 0, 0,
            "0=" + AllCells(p => 0) + "#1=" + AllCells(p => 5) + "#3=" + string.Join("/", aged.Select(p => p + ",4")),
            "0=40=" + Refill(0, 1) + "#1=40=" + Refill(1, 2) + "#2=40=" + Refill(2, 3));
        // Cell 20 lies in no line, so its bear only ages: Grow1 after step 0, Grow2 after step 1,
        // then Boom3.
        Wait(() => Board(UI.slotList)[20] == "Pink");
        var bear20 = Engine.Objects.First(g => g.transform.parent == UI.slotList[20].transform).GetComponent<Animator>();
        Wait(() => Equals(bear20.GetParameter("Grow1"), true) && Board(UI.slotList)[0] == "Green", 60);
        Assert.Equal("Pink", Board(UI.slotList)[20]);                      // level 2 after step 0
        Wait(() => Equals(bear20.GetParameter("Grow2"), true), 60);
        Assert.Equal("Pink", Board(UI.slotList)[20]);                      // level 3 after step 1: key 1 never used
        Wait(() => Equals(bear20.GetParameter("Boom3"), true), 60);
        Assert.True(RoundOver());
        var board = Board(UI.slotList);
        // Rows 0-2 keep their line refills (Green, Blue, Orange), and every aged cell has burst
        // and become type 4, Purple.
        for (int p = 0; p < 36; p++)
            Assert.Equal(p < 3 ? "Green" : p % 6 < 3 && p < 9 ? "Blue" : p % 6 < 3 && p < 15 ? "Orange" : "Purple", board[p]);
    }

    [Fact]
    public void TheBonusCollectsTheLastCellsColourOnceAndPaysTheJackpotAtItsRound()
    {
        Table("g50colours");
        string myId = G50ServerModel.inst._playerInfo.ID;
        // Cell 2 ends each round's line, so its colour is the one collected. Round 1 repeats
        // colour 2, so the fifth distinct colour, 3, only comes at round 5.
        int[] colour = { 2, 2, 0, 4, 1, 3 };                               // round 1 repeats a colour; 5 distinct at round 5
        string Round(int k) { return k + "=" + AllCells(p => p == 2 ? colour[k] : p == 8 ? 3 : 4 - colour[k] % 2); }
        var news = Enumerable.Range(0, 6).Select(Round).Concat(new[] { "6=" + AllCells(p => 1) });
        var wins = Enumerable.Range(0, 6).Select(k => k + "=100=" + (k == 0 ? "6,0/7,0/8,0;" : "") + "0,0/1,0/2,0");
        Control.inst.S2C_RunBAR_Inner(100, Bonus.NowPoint, 1, 0, "0=" + AllCells(p => 0), "0=50=0,1/1,1/2,1#1=50=6,1/7,1/8,1");
        // Gives this player's id a 7777 jackpot before the bonus game starts.
        Control.inst.S2C_SomeoneGetLinkBonus_Inner(0, 0, myId, "me", 0, 7777);
        // Six rounds at 100 each give 600, and the balance rises by 600 + 7777 = 8377.
        Control.inst.S2C_SubGameRunBAR_Inner(600, Bonus.NowPoint + 8377, 5, string.Join("#", news), string.Join("#", wins));
        var hud = UI.BonusGameJackPot.transform.GetChild(0);
        Wait(() => Shown("MainGame/BonusGameJackPot"), 120);
        Wait(() => Shown("BonusGameJackPot/JackPotDraw"), 120);
        Assert.Equal(new[] { "Blue", "Pink", "Purple", "Green" }, Enumerable.Range(0, 4).Select(i => hud.GetChild(i).GetComponent<Image>().sprite.name));
        // Before the draw, the fifth colour slot is still empty (fill 0).
        Assert.Equal(0f, hud.GetChild(4).GetComponent<Image>().fillAmount);
        Wait(() => Shown("JackPotWinAnim/Text"), 60);
        Assert.Equal("Orange", hud.GetChild(4).GetComponent<Image>().sprite.name);
        Assert.True(RoundOver());
        Assert.Equal("8477", Txt("WIN/Text"));                             // 100 + 6 x 100 + 7777
    }

    [Fact]
    public void BigAndMegaWinGoByWholeMultiplesOfTheTotalBet()
    {
        Table("g50class");
        // The total bet is 200, so 1600 is 8 x the bet (big) and 4000 is 20 x (mega); 1599 and
        // 3999 sit just below those lines.
        foreach (var (win, banner) in new[] { (1599, (string)null), (1600, "BigWinAnim"), (3999, "BigWinAnim"), (4000, "MegaWinAnim") })
        {
            bool big = false, mega = false;
            Control.inst.S2C_RunBAR_Inner(win, Bonus.NowPoint, 0, 0, "0=" + AllCells(p => p % 5), "0=" + win + "=0,0/1,0/2,0");
            Wait(() => G50MainGame.instance.isGamePlayine);
            // The flags are ORed across polls because a banner may show and hide between two
            // polls.
            Wait(() => { big |= Shown("BigWinAnim"); mega |= Shown("MegaWinAnim"); return !G50MainGame.instance.isGamePlayine; }, 120);
            Assert.Equal(banner == "BigWinAnim", big);
            Assert.Equal(banner == "MegaWinAnim", mega);
        }
    }

    [Fact]
    public void InNoNetworkModeTheIntroGoesOnToTheLobby()
    {
        G50Lobby("g50nonet");
        // With NoNetwork set, entering Intro moves straight to the lobby state and scene, with no
        // wait.
        G50ServerModel.inst._NetworkType = NetworkType.NoNetwork;
        Control.inst.FSM.Enter("Intro");
        Assert.Equal("LobbyScene", G50ServerModel.inst._States.FSMState);
        Assert.Equal("Lobby", G50FakeSceneMgr.instance.sceneName);
    }
}
}
